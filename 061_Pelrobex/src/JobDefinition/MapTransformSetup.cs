/*
 * Turns a transform definition into a map transform and, when a parent is given, links it to that
 * parent and copies each parent record definition into it through a MapTransformAdapter.
 */
using System;

namespace Pelrobex.JobDefinition
{
  public class MapTransformSetup : ITransformSetup
  {
    #region Methods

    public void InitialiseTransform(TransformDefinition transformDef)
    {
      if (transformDef.TransformType == (Resources.TransformTypes)0)
      {
        transformDef.TransformType = Resources.TransformTypes.eMap;
        // Convert.ToInt32(false) is 0, so verbose logging starts off, stored as the text "0".
        transformDef.Options.SetProperty(Resources.GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT, Convert.ToInt32(false).ToString(), false);
      }
    }

    #endregion Methods

    #region Methods

    public void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
    {
      InitialiseTransform(transformDef);
      transformDef.ParentId = parentTransformDef.TransformId;

      ITransformTableAdapter adapter = new MapTransformAdapter(transformDef);
      foreach (TransformRecordDefinition recordDef in parentTransformDef)
      {
        adapter.AddRecord(recordDef, recordDef.RecordId);
      }
    }

    #endregion Methods
  }
}
