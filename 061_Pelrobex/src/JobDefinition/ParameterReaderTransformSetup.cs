/*
 * Turns a transform whose type is still zero into a flat parameter reader. It stores the reader
 * and hierarchy options, sets the parameter IO controller, and has ParameterReaderTransformAdapter
 * build the default record with its system fields. A transform that already has a type is left
 * unchanged.
 */
using System;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
  public class ParameterReaderTransformSetup : ITransformSetup
  {
    #region Transform molds

    ///<summary>
    ///Default reader type.
    /// </summary>
    private const eInputReaderType READER_TYPE = eInputReaderType.eParameterReader;

    /// <summary>
    /// default all records are top-level, hierarchy type.
    /// </summary>
    private const eInputReaderHeirarchyType HIER_TYPE = eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;

    #endregion Transform molds

    public void InitialiseTransform(TransformDefinition transformDef)
    {
      if(transformDef.TransformType != (TransformTypes)0)
      {
        return;
      }
      transformDef.TransformType = TransformTypes.eRead;
      // Options store enum values as their integer text.
      transformDef.Options.SetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT, ((int) READER_TYPE).ToString(), false);
      transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS,((int) HIER_TYPE).ToString(), false);

      // force the IO Controller to HierIPC for all future processing.
      transformDef.IOController.Type = IOControllerType.eParameterController;

      // The adapter is created only after the options and IO controller are set.
      ParameterReaderTransformAdapter dbAdapter = new ParameterReaderTransformAdapter(transformDef, null);
      dbAdapter.InitialiseTransformRecords();
    }

    public void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
    {
      // The parent supplies only ParentId, and unlike the map setup no parent records are copied.
      InitialiseTransform(transformDef);
      transformDef.ParentId = parentTransformDef.TransformId;
    }
  }
}
