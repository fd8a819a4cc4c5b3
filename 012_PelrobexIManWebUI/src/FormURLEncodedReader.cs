/*
 * Holds the reader screen's keys and per-request fields, and implements ITransformUISetup, through
 * which the hosting page passes in the transform definition, whether it is new, and the job
 * definition. Transform must be called before Page_Load, which dereferences _transformDef straight
 * away.
 */
using System.Collections.Generic;
using System.Web.UI;

using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;

using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.Xml;

using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
  public partial class FormURLEncodedReader
  {
    private const string SESSION_VAR_PREFIX = "FormURLEncodedReaderTransform";
    private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "FormURLEncodedReaderTransformFieldMappingGridEditMode";
    /// <summary>
    /// Key under which HttpSessionHelper stores the field-mapping grid's edit state for this
    /// transform.
    /// </summary>
    private const string VIEWSTATE_VAR_FLD_MAP_DATASOURCE_STATE = "FormURLEncodedReaderTransformFieldMapDataState";

    #region Member Variables
    /// <summary>
    /// Set by Transform; when true, Page_Load skips binding stored settings.
    /// </summary>
    private bool _isNewTransform;
    /// <summary>
    /// Used by the save, preview and error-handling paths, so JobDefinition must be called before
    /// them.
    /// </summary>
    private JobDefinition.JobDefinition _jobDef;
    private IReadInitiator _readInitiator;
    private JobDefinition.TransformDefinition _transformDef;
    private readonly List<ITemplate> templatesList = new List<ITemplate>();
    #endregion

    #region ITransformUISetup
    void ITransformUISetup.Transform(JobDefinition.TransformDefinition tranDef, bool isNew)
    {
      _isNewTransform = isNew;
      _transformDef = tranDef;
    }

    JobDefinition.TransformDefinition ITransformUISetup.GetTransformDefinition()
    {
      return _transformDef;
    }

    void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
    {
      _jobDef = jobDefinition;
    }

    void ITransformUISetup.PreviousTransform(JobDefinition.TransformDefinition tranDef)
    {
    }
    #endregion
  }
}
