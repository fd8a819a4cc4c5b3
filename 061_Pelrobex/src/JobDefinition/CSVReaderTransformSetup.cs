using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <inheritdoc />
    /// <summary>
    /// Delimited reader transform setup
    /// </summary>
    public class CSVReaderTransformSetup : ReaderTransformSetup
    {
        /// <inheritdoc />
        /// <summary>
        /// Defines that this setup class is for a DELIMITED input transform
        /// </summary>
        private const eInputReaderType READER_TYPE = eInputReaderType.eCSVReader;

        /// <summary>
        /// Default header length for reader
        /// </summary>
        private const int DEFAULT_HDR_LEN = 0;

        /// <summary>
        /// Default footer length for reader
        /// </summary>
        private const int DEFAULT_FTR_LEN = 0;

        /// <summary>
        /// Default ON CHANGE position for reader
        /// </summary>
        private const int DEFAULT_ONCHANGE_POS = 0;

        /// <summary>
        /// Default delimiter for a DELIMITED reader
        /// </summary>
        private const string DEFAULT_DELIMITER = ",";

        /// <summary>
        /// Default hierachical data structure for reader
        /// </summary>
        private const eInputReaderHeirarchyType DEFAULT_HIER_TYPE = eInputReaderHeirarchyType.eInputReaderHeirarchyOrdered;

        /// <summary>
        /// Default Excel Mapping type for reader
        /// </summary>
        private const MappingStylesType DEFAULT_MAP_STYLE = MappingStylesType.eByPosition;

        /// <summary>
        /// Default value for ragged right field mapping
        /// </summary>
        private const bool DEFAULT_RAGGED_RIGHT = false;
        
        /// <summary>
        /// Initialises a DELIMITED input transform
        /// </summary>
        /// <param name="transformDef">Delimited input transform</param>
        public override void InitialiseTransform(TransformDefinition transformDef)
        {
            // Only a new (untyped) transform gets delimited reader defaults; other transforms are left
            // untouched, with no validator or options set.
            if (transformDef.TransformType != (TransformTypes)0)
                return;

            // The base setup runs first so the options below overwrite any the base set.
            base.InitialiseTransform(transformDef);
            // The validator is replaced each time, so a reinitialised transform loses any error
            // list set on the old validator.
            transformDef.TransformValiditor = (ITransformValidator)new CSVInputValidator();

            // Enum options are stored as integer text, for example DELIMITED written as its
            // numeric value, matching how they are read back as enums.
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT, ((int) READER_TYPE).ToString());
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_DELIMITER, DEFAULT_DELIMITER);
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN, DEFAULT_HDR_LEN.ToString());
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)DEFAULT_HIER_TYPE).ToString());
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, DEFAULT_ONCHANGE_POS.ToString());
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE, ((int) DEFAULT_MAP_STYLE).ToString());
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN, DEFAULT_FTR_LEN.ToString());
            // bool.ToString writes "False", which the reader must parse as text, not as a number.
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_RAGGED, DEFAULT_RAGGED_RIGHT.ToString());

            // Delimited readers always read through the file processor.
            transformDef.IOController.Type = IOControllerType.eFileController;
        }
    }
}
