/*
 * Sets up an untyped transform as an Excel read. It becomes a read transform with a CSV input
 * validator and a file controller, plus default options for reader type, header and footer length,
 * hierarchy, on-change position, worksheet and mapping style. The two-argument form ignores the
 * parent and does the same.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
  public class ExcelReaderTransformSetup : ITransformSetup
  {
    const eInputReaderType READER_TYPE = eInputReaderType.eXLReader;
    const int DEFAULT_HEADER_LENGTH = 0;
    const int DEFAULT_FOOTER_LENGTH = 0;
    const int DEFAULT_ONCHANGE_POS = 0;
    const string DEFAULT_WORKSHEET_ID = "0";
    const eInputReaderHeirarchyType DEFAULT_HIER_TYPE = eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
    const MappingStylesType DEFAULT_MAP_STYLE = MappingStylesType.eByFieldHeadingLoose;

    void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
    {
      // Only the zero enum value counts as unset, so a transform that already has a type keeps its
      // options.
      if (transformDef.TransformType == (TransformTypes)0)
      {
        transformDef.TransformType = TransformTypes.eRead;
        transformDef.TransformValiditor = new CSVInputValidator();
        // Enum options are stored as their integer value in text form, while the worksheet id is
        // stored as the string "0".
        transformDef.Options.SetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT, ((int)READER_TYPE).ToString());
        transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN, DEFAULT_HEADER_LENGTH.ToString());
        transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN, DEFAULT_FOOTER_LENGTH.ToString());
        transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)DEFAULT_HIER_TYPE).ToString());
        transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, DEFAULT_ONCHANGE_POS.ToString());
        transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XL_WORKSHEET_ID, DEFAULT_WORKSHEET_ID);
        transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE, ((int)DEFAULT_MAP_STYLE).ToString());
        transformDef.IOController.Type = IOControllerType.eFileController;
      }
    }

    void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
    {
      ((ITransformSetup)this).InitialiseTransform(transformDef);
    }
  }
}
