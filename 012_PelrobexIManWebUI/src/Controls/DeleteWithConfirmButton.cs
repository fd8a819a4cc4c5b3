using Pelrobex.Utils;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Controls
{
	/// <summary>
	/// This is a button that prompts for confirmation before performing the operation.
	/// </summary>
	[PersistChildren(false), ParseChildren(true), global::System.Web.UI.Themeable(true)]
	public class DeleteWithConfirmButton : CompositeControl, INamingContainer
	{
		/// <summary>
		/// object referring to the confirm event handler
		/// </summary>
		public event EventHandler Confirm;

		/// <summary>
		/// Child ID; the rendered button's client ID is derived from it under this naming
		/// container.
		/// </summary>
		private const string BTN_CTL_ID = "confirmButton";

		private HtmlInputButton _button;

		/// <summary>
		/// Gets or sets a value which indicates whether the control will be enabled.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				// A missing ViewState entry means enabled, so the control is enabled until Enabled
				// is set to false.
				object VSEnabled = ViewState["Enabled"];
				return VSEnabled == null || Converter.ConvertTo<bool>(VSEnabled.ToString());
			}
			set
			{
				ViewState["Enabled"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the confirmation message displayed in the dialog window.
		/// </summary>
		public virtual string ConfirmationMessage { get; set; }

		/// <summary>
		/// Gets or sets the title of the dialog window.
		/// </summary>
		public virtual string ConfirmationTitle { get; set; }

		/// <summary>
		/// Gets or sets the label for the OK button
		/// </summary>
		public virtual string OKText { get; set; }

		/// <summary>
		/// Gets or sets the label for the Cancel button
		/// </summary>
		public virtual string CancelText { get; set; }

        /// <summary>
        /// Gets or sets the update panel id
        /// </summary>
        public virtual string UpdatePanelID { get; set; }

        /// <summary>
        /// Raises the Confirm event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnConfirm(EventArgs e)
		{
			Confirm?.Invoke(this, e);
		}

		/// <summary>
		/// Goes through EnsureChildControls so the button exists even when accessed before
		/// CreateChildControls has run.
		/// </summary>
		private HtmlInputButton Button
		{
			get
			{
				EnsureChildControls();
				return _button;
			}
		}

        /// <summary>
        /// Registers the client script.
        /// </summary>
        protected virtual void RegisterScript()
        {
            if (Page != null)
            {
                ScriptUtils.RegisterClientScript(this, "/js/DeleteConfirmButton.js", false);
            }
        }

		private void RegisterStyle()
		{
			Button.Attributes.Add("class", this.CssClass);
		}

		/// <summary>
		/// Create the control hierarchy by overriding the CreateChildControls method.
		/// </summary>
		protected override void CreateChildControls()
		{
			Controls.Clear();
			base.CreateChildControls();

			InitializeComponent();
		}

		/// <summary>
		/// The onclick script is built once when children are created, so UpdatePanelID and the
		/// confirmation texts must be set before then to take effect.
		/// </summary>
		private void InitializeComponent()
		{
			// Create the button since it is not created by a visual designer
			_button = new HtmlInputButton()
			{
                ID = BTN_CTL_ID,
				Disabled = !Enabled,
			};

			_button.Attributes.Add("class", "button remove");

            string updateControlClientID = !string.IsNullOrEmpty(UpdatePanelID) ? ControlHelperFunctions.FindControlRecursive(Page, UpdatePanelID)?.ClientID : string.Empty;

            var onClickEventScript = "return showDeleteConfirmation('" + HttpUtility.JavaScriptStringEncode(updateControlClientID) + "','" + HttpUtility.JavaScriptStringEncode(UniqueID) + "','" + HttpUtility.JavaScriptStringEncode(ConfirmationMessage) + "','" + HttpUtility.JavaScriptStringEncode(ConfirmationTitle) + "','" + HttpUtility.JavaScriptStringEncode(OKText) + "','" + HttpUtility.JavaScriptStringEncode(CancelText) + "')";

			_button.Attributes.Add("onclick", onClickEventScript);

			// Add the Button control to the Controls collection
			Controls.Add(_button);
		}

		/// <summary>
		/// When overridden in a derived class, raises the Load event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
            // Confirm is raised during Load, before control events of the same request, whenever
            // the posted event argument equals this control's UniqueID.
            ProcessPostBack();
		}

		/// <summary>
		/// Raises the PreRender event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
            base.OnPreRender(e);
            // Reapplied here because Enabled may change after the child button was created with
            // its initial state.
            _button.Disabled = !Enabled;
            RegisterScript();
		}

		/// <summary>
		/// Sends server control content to a provided HtmlTextWriter, which writes the content to be rendered on the client.
		/// </summary>
		/// <param name="writer">An HtmlTextWriter that represents the output stream to render HTML content on the client.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Throws unless the control sits inside a server form, which the postback confirmation
			// relies on.
			if (Page != null)
				Page.VerifyRenderingInServerForm(this);

			base.Render(writer);
		}

		/// <summary>
		/// Renders the HTML opening tag of the control to the specified writer. This method is used primarily by control developers.
		/// </summary>
		/// <param name="writer">A <see cref="T:System.Web.UI.HtmlTextWriter" /> that represents the output stream to render HTML content on the client.</param>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
		}

		/// <summary>
		/// Renders the HTML closing tag of the control into the specified writer. This method is used primarily by control developers.
		/// </summary>
		/// <param name="writer">A <see cref="T:System.Web.UI.HtmlTextWriter" /> that represents the output stream to render HTML content on the client.</param>
		public override void RenderEndTag(HtmlTextWriter writer)
		{
		}

		private void ProcessPostBack()
		{
            // The client script is expected to post this control's UniqueID as the event argument
            // when the user confirms; an empty or different argument raises nothing.
            string eventArgument = Page.Request.Params.Get("__EVENTARGUMENT");
            if (eventArgument != null && eventArgument != string.Empty && eventArgument == UniqueID)
			{
				OnConfirm(new System.EventArgs());
			}
		}
	}
}
