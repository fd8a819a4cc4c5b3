/*
 * Gives a new fixed width reader transform its default options the first time it is initialised:
 * fixed length reader type, zero header, footer and record-type lengths, flat hierarchy, and a
 * file IO controller. Nothing is written when the transform type is already set. The overload that
 * takes a parent transform ignores the parent.
 */
using System;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Creates a TransformDefinition and populates it with skeleton information for
    /// a simple Fixed Width Reader CSV Transform
    /// </summary>
    public class FixedWidthReaderTransformSetup : ITransformSetup
    {
		#region constants

		private const eInputReaderType READER_TYPE = eInputReaderType.eFixedLengthReader;
		private const string DEF_REC_ID = "Record";
		private const int DEF_HEADER_LENGTH = 0;
		private const int DEF_FOOTER_LENGTH = 0;
		private const int DEF_RECTYPE_LENGTH = 0;
		private const eInputReaderHeirarchyType DEF_HEIRARCHY_TYPE = eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
		#endregion

		#region		ITransformSetup

		void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
			// TransformType and ioControllerType must be set before anything is done to the XML
			if (transformDef.TransformType == (TransformTypes)0)
			{
				// The whole block runs only while the type is unset, so a transform that already
				// has a type keeps its stored options.
				transformDef.TransformType = TransformTypes.eRead;

				transformDef.Options.SetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT, ((int)eInputReaderType.eFixedLengthReader).ToString());
				transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN, DEF_HEADER_LENGTH.ToString());
				transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)eInputReaderHeirarchyType.eInputReaderHeirarchyFlat).ToString());
				transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN, DEF_FOOTER_LENGTH.ToString());
				// A record-type length of 0 suits flat mode only. Switching to hierarchical needs
				// a positive value, or OnChangeFieldValues throws.
				transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FIX_READ_HIER_REC_TYPE_LENGTH, DEF_RECTYPE_LENGTH.ToString());
				// set to file
				transformDef.IOController.Type = IOControllerType.eFileController;
			}

        }

		void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
		{
			((ITransformSetup)this).InitialiseTransform(transformDef);
		}

		#endregion

	}
}
