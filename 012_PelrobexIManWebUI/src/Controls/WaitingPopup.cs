/*
 * Creates a client-side WaitingPopup object bound to a div ID and renders no markup of its own.
 * DivId is kept in view state and falls back to "popupDiv". In PreRender the control includes the
 * popup script and adds a startup script that assigns the client object to `_waitingPopup`. The
 * startup key is fixed, so with several instances on one page only the first registration is
 * added.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Controls
{
	[global::System.Web.UI.PersistChildren(false), global::System.Web.UI.ParseChildren(true), global::System.Web.UI.Themeable(false)]
	public class WaitingPopup : CompositeControl, INamingContainer
	{
		private const string DIV_ID_DEFAULT = "popupDiv";

		public virtual string DivId
		{
			get
			{
				// Nothing stored, or a null assigned, gives the default ID.
				var value = ViewState["DivId"];

				if (value == null)

					return DIV_ID_DEFAULT;

				return value.ToString();
			}
			set
			{
				ViewState["DivId"] = value;
			}
		}

		protected virtual void RegisterScript()
		{
			if (Page != null)
			{
				RegisterInitScript(this);
				// The key combines a fixed type and a fixed string, so repeated registrations
				// within the same page request add only one script. DivId is JavaScript-encoded
				// before it goes inside the quotes.
				ScriptManager.RegisterStartupScript(this, typeof(NumericTextbox), "waitingPopupInitScript", "let _waitingPopup = new WaitingPopup('" + HttpUtility.JavaScriptStringEncode(DivId) + "');", true);
			}
		}

		/// <summary>
		/// Public so another control can include the same script file; the include key uses the
		/// registering control's type, so each type includes it once.
		/// </summary>
		public void RegisterInitScript(Control registeringControl)
		{
            ScriptUtils.RegisterClientScript(registeringControl, "/js/WaitingPopup.js", true);
		}

		protected override void CreateChildControls()
		{
			Controls.Clear();
			base.CreateChildControls();
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			RegisterScript();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (Page != null)
				Page.VerifyRenderingInServerForm(this);

			base.Render(writer);
		}

		protected override object SaveViewState()
		{
			return new Pair(base.SaveViewState(), null);
		}

		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(((Pair)savedState).First);
			// Builds the (empty) child collection after the state is restored.
			EnsureChildControls();
		}

		public override void RenderBeginTag(HtmlTextWriter writer)
		{
		}

		public override void RenderEndTag(HtmlTextWriter writer)
		{
		}
	}
}
