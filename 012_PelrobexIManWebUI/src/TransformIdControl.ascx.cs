/*
 * Lets the user edit a transform definition's identifier in a text box and connects that box to
 * client-side script. Setting TransformDefinition fills the box only on the first request, so on
 * postback TransformId returns what the user typed. Before each render, if a definition is set,
 * the control adds a JSON edit context to a shared client array, includes a message-handler
 * script, and starts a communicator bound to the box and the transform's hash.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.JobDefinition;

namespace Pelrobex.IManWebUI
{
  public partial class TransformIdControl : System.Web.UI.UserControl
  {
    private TransformDefinition _tfmDef;

    public TransformDefinition TransformDefinition
    {
      get
      {
        return _tfmDef;
      }
      set
      {
        _tfmDef = value;
        // On postback the box already holds the posted text, and overwriting it here would discard
        // the user's edit.
        if (!IsPostBack)
          TransformId = _tfmDef.TransformId;
      }
    }

    public string TransformId
    {
      get
      {
        return TransformIdTB.Text;
      }

      // Outside code can change the box only by setting TransformDefinition.
      private set
      {
        TransformIdTB.Text = value;
      }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
      if (!IsPostBack)
        DataBind();
    }

    protected override void OnPreRender(EventArgs e)
    {
      base.OnPreRender(e);

      // Script registrations are not carried between requests, so this runs on every request,
      // postbacks included.
      RegisterScript();
    }

    private void RegisterScript()
    {
      if (TransformDefinition != null)
      {
        EditContext ec = new EditContext();
        ec.JobId = TransformDefinition.JobDefinition.JobId;
        ec.TransformHash = TransformDefinition.HashCode;
        ec.RecordHash = String.Empty;
        // Registrations under the same array name are appended, so each control instance adds one
        // JSON element to editContextArray.
        ScriptManager.RegisterArrayDeclaration( this, "editContextArray",
          new System.Web.Script.Serialization.JavaScriptSerializer().Serialize( ec ) );
        ScriptUtils.RegisterClientScript( this, "/js/TransformIdMessageHandler.js", true );

        string javaScriptFunction = "let transformIdCommunicator = new TransformIdCommunicator('" +
          TransformIdTB.ClientID + "', '" + TransformDefinition.HashCode + "');"; 
        string name = "TransformIdCommunicator";
        // A second registration with the same type and key is ignored, so the page gets a single
        // communicator script.
        ScriptManager.RegisterStartupScript(this, typeof( TransformIdControl ), name,
          javaScriptFunction, true);
      }
    }
  }
}
