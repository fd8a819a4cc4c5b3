using System;
using Pelrobex.Log;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
	/// <summary>
	/// Creates a TransformDefinition and populates it with skeleton information for
	/// an Filter Transform
	/// </summary>
	public class FilterTransformSetup : ITransformSetup
	{
		#region		ITransformSetup

		/// <summary>
		/// Only an unspecified transform is given the filter type and defaults; one already typed
		/// is left as it is.
		/// </summary>
		void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
		{
			if (transformDef.TransformType == (TransformTypes)0)
			{
				transformDef.TransformType = TransformTypes.eFilter;
				// Verbose logging is stored as the integer text of false.
				transformDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT, Convert.ToInt32(false).ToString());
			}
		}

		/// <summary>
		/// Runs the plain setup first, then links to the parent and creates one filter record for
		/// each parent record, reusing the parent's record id.
		/// </summary>
		void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
		{
			((ITransformSetup)this).InitialiseTransform(transformDef);

			// Specify the parent transform id for this transform.
			transformDef.ParentId = parentTransformDef.TransformId;

			// Create a Filter Transform Table Adapter for the transform definition.
			ITransformTableAdapter tfmTableAdapter = new FilterTransformAdapter(transformDef);

			// Iterate all of the Parent transform record definitions, and hook up a
			// a corresponding Filter Transform Record Definition.
			foreach (TransformRecordDefinition parentTfmRecDef in parentTransformDef)
			{
				tfmTableAdapter.AddRecord(parentTfmRecDef, parentTfmRecDef.RecordId);
			}

		}

		#endregion

	}
}
