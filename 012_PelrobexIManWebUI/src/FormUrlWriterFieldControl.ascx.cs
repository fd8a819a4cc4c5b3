/*
 * Edits one parameter of a form-URL writer through an export checkbox, a name box and a type
 * drop-down filled from FormUrlMultipartParameterType. Its properties read and write those
 * controls directly, so they hold whatever was posted. On every PreRender it registers a client
 * script and a startup call that passes the three controls' client ids and IsMultipart to a
 * FormUrlWriterFieldControl script object.
 */
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Resources;
using Pelrobex.Utils.Xml;
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;

namespace Pelrobex.IManWebUI
{
  public partial class FormUrlWriterFieldControl : System.Web.UI.UserControl
  {
    protected void Page_Load(object sender, EventArgs e)
    {
      if (!this.IsPostBack)
      {
        this.FieldTypeDropDown.DataBind();
        // Binding only on the first load keeps the posted selection on postbacks; after binding,
        // the item matching ParameterType is selected.
        ControlHelperFunctions.SetDropDownSelectedItem(this.FieldTypeDropDown, ParameterType.ToString());
      }
    }

    #region Page Events
    protected void Page_PreRender(object sender, EventArgs e)
    {
      this.RegisterScript();
    }
    #endregion

    #region Properties
    protected List<KeyValuePair<Enum, string>> GetParameterFieldTypeList()
    {
      return ResourceEnumConverter.GetValues(typeof(FormUrlMultipartParameterType));
    }

    public bool IsMultipart { get; set; }

    public bool Enabled
    {
      get
      {
        return this.ExportFldChkBox.Checked;
      }
      set
      {
        this.ExportFldChkBox.Checked = value;
      }
    }

    public string Name
    {
      get
      {
        return this.ParameterNameTB.Text;
      }
      set
      {
        this.ParameterNameTB.Text = value;
      }
    }

    public FormUrlMultipartParameterType ParameterType
    {
      get
      {
        // Item values must be enum member names, as the setter writes them; an empty or unknown
        // value makes Enum.Parse throw.
        return (FormUrlMultipartParameterType)Enum.Parse(typeof(FormUrlMultipartParameterType), this.FieldTypeDropDown.SelectedValue);
      }
      set
      {
        this.FieldTypeDropDown.SelectedValue = value.ToString();
      }
    }
    #endregion

    #region Methods
    private void RegisterScript()
    {
      // The startup key includes the control's client ID, so each rendered control registers its
      // own startup script.
      ScriptUtils.RegisterClientScript(this, "/js/FormUrlWriterFieldControl.js",true);
      // IsMultipart is read at PreRender, so it must be set before then to reach the script.
      var fieldID = new {isMultiPart = this.IsMultipart, checkBoxID = this.ExportFldChkBox.ClientID, fldTypeID = this.FieldTypeDropDown.ClientID, nameBoxID = this.ParameterNameTB.ClientID};
      string JSONString = JSONConverter.SerializeObject(fieldID);
      string script = "var formURLEncodedWriter = new FormUrlWriterFieldControl("+ JSONString + ");";
      string key = "FormUrlWriterFieldControlStartup_" + this.ClientID;
      ScriptManager.RegisterStartupScript(this, typeof(FormUrlWriterFieldControl), key, script, true);
    }
    #endregion
  }
}
