// Stand-in for the Syncfusion web waiting popup: a hidden div holding the popup's content that is shown
// while an asynchronous postback of the page runs (after the OnBeforePopup script) and hidden when it
// ends; the element named by DisableOnShowElementID is disabled meanwhile. The client object named by
// ClientObjectId offers show() and hide().
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls.Shared
{
    /// <summary>Where the popup appears: Center in the window, MiddleCenter in its positioned parent (7 is Center).</summary>
    public enum PopupAlignType { MiddleCenter = 0, Center = 7 }

    /// <summary>How the popup's parent is positioned.</summary>
    public enum PopupPositionType { Static }

    [ParseChildren(false), PersistChildren(true)]
    public class WaitingPopup : WebControl
    {
        public WaitingPopup() : base(HtmlTextWriterTag.Div) { }

        public string ClientObjectId { get; set; }
        public string AutoFormat { get; set; } = "None";
        public string DisableOnShowElementID { get; set; }
        /// <summary>Client script run just before the popup shows; "this" is the popup's client object.</summary>
        public string OnBeforePopup { get; set; }
        public PopupAlignType Alignment { get; set; }
        public PopupPositionType PositionParent { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, Alignment == PopupAlignType.Center ? "fixed" : "absolute");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Left, "50%");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Top, "50%");
            writer.AddStyleAttribute("transform", "translate(-50%,-50%)");
            writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "1000");
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            string name = string.IsNullOrEmpty(ClientObjectId) ? ClientID : ClientObjectId;
            string script =
                "window['" + HttpUtility.JavaScriptStringEncode(name) + "']=(function(){var sfPopup=document.getElementById('" + ClientID + "')," +
                "sfDisabled=document.getElementById('" + HttpUtility.JavaScriptStringEncode(DisableOnShowElementID ?? string.Empty) + "');" +
                "var p={show:function(){(function(){" + (OnBeforePopup ?? string.Empty) + "}).call(p);if(sfDisabled)sfDisabled.disabled=true;sfPopup.style.display='';}," +
                "hide:function(){if(sfDisabled)sfDisabled.disabled=false;sfPopup.style.display='none';}};" +
                "if(window.Sys&&Sys.WebForms){var m=Sys.WebForms.PageRequestManager.getInstance();m.add_beginRequest(p.show);m.add_endRequest(p.hide);}return p;})();";
            if (ScriptManager.GetCurrent(Page) != null)
                ScriptManager.RegisterStartupScript(this, typeof(WaitingPopup), ClientID, script, true);
            else
                Page.ClientScript.RegisterStartupScript(typeof(WaitingPopup), ClientID, script, true);
        }
    }
}
