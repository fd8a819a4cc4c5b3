using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
	/// <summary>
	/// Creates a TransformDefinition and populates it with skeleton information for
	/// a simple Fixed Width Writer Transform
	/// </summary>
	class FixedWidthWriterTransformSetup : WriterTransformSetup
	{
		private const string DEF_PAD_CHARACTER = "";
		private const eCSVWriterLineDelimiterType DEF_LINE_DELIMITER = eCSVWriterLineDelimiterType.eCRLF;


		#region		WriterTransformSetup

		public override void InitialiseTransform(TransformDefinition transformDef)
		{
			// TransformType and ioControllerType must be set before anything is done to the XML
			if (transformDef.TransformType == (TransformTypes)0)
			{
				base.InitialiseTransform(transformDef);

				// Change the subtype.
				transformDef.TransformSubType = 5;

				transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FIX_WRITE_OUTPUT_HDR_OPT, Boolean.TrueString);
				// The pad option starts empty.
				transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FIX_WRITE_PAD_OPT, DEF_PAD_CHARACTER);
				// The line delimiter is stored as the integer value of the enum, with CRLF as the
				// default.
				transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FIX_WRITE_LINE_DELIM_OPT, ((int)DEF_LINE_DELIMITER).ToString());

				// set to file
				transformDef.IOController.Type = IOControllerType.eFileController;

			}
		}
		/// <summary>
		/// Returns the adapter that the base setup uses for this writer.
		/// </summary>
		protected override ITransformTableAdapter GetTransformTableAdapter(TransformDefinition tfmDef)
		{
			return new FixedWidthWriterTransformAdapter(tfmDef);
		}
		#endregion

	}
}
