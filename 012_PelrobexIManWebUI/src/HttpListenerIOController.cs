/*
 * Shows which HTTP listener endpoint feeds this I/O controller. On the first load an async page
 * task walks from the controller's transform up through its parents to the nearest HTTP request
 * reader, reads that transform's httplistener option and fetches the endpoint through the
 * mediator. It then displays the endpoint's id and description.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.EvaluationParameterAdapters;
using Pelrobex.Resources;
using System.Windows.Forms;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.LoadParameterAdapters;
using Syncfusion.Windows.Forms;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.HttpListenerEndpoints;

namespace Pelrobex.IManWebUI
{
    public partial class HttpListenerIOController : System.Web.UI.UserControl, IIOControllerSetup
    {
    #region Member Variables
    private IOControllerDefinition _controller;
    #endregion

    #region Events
    protected void Page_Load(object sender, EventArgs e)
    {
      if (!IsPostBack)
      {
        // A page async task completes before the page renders; postbacks don't repeat the lookup.
        this.Page.RegisterAsyncTask(new PageAsyncTask(
          async () => await SetWebApiDescription()));
      }
    }
    #endregion

    #region Properties
    public IMediator Mediator { get; set; }
    public LoadIOControllerAdapter LoadIOControllerAdapter { get; set; }
    #endregion

    protected async Task SetWebApiDescription()
    {
      var webApiId = GetIncomingWebApiId();

      // When no reader is found up the chain, or its option is empty, the label is left as it is.
      if (string.IsNullOrEmpty(webApiId))
      {
        return;
        }

      // ConfigureAwait(true) resumes on the request's context so the label can be set after the
      // await.
      HttpListenerEndpointDto webApiDescription = await Mediator.Send(new GetByIdRequest(webApiId)).ConfigureAwait(true);

      WebApILabel.Text = webApiDescription.HttpListenerEndpointId + " - " + webApiDescription.Description;
    }

    public event ControllerChange ControllerChanged;

    public IOControllerDefinition IOControllerDefinition
    {
      get
      {
        return _controller;
      }
      set
      {
        // Any other controller type is rejected, so only eHttpListenerController definitions can
        // be assigned.
        if (value.Type != IOControllerType.eHttpListenerController)
        {
          throw new NotSupportedException();
        }

        _controller = value;
      }
    }

    public SaveCallBackControl ErrorReport { get; set; }

    public bool IsBinary { get; set; }

    public bool DisplayEncodingMethod { get; set; }

    public void Save()
    {

    }

    private string GetIncomingWebApiId()
    {
      TransformDefinition transformDef = IOControllerDefinition.TransformDefinition;

      // The walk starts at the controller's own transform; for example, a transform whose parent
      // is the HTTP request reader returns the parent's option.
      do
      {
        if (transformDef.TransformType == TransformTypes.eRead && transformDef.TransformSubType == (int)eInputReaderType.eHttpRequestReader)
        {
          return transformDef.Options.GetProperty("httplistener");
        }

        transformDef = transformDef.ParentTransform;

      } while (transformDef is not null);

      return string.Empty;
    }
  }
}
