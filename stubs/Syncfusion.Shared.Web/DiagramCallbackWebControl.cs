// Stand-in for the Syncfusion web callback control base that the diagram web controls derive from: a
// WebControl answering ASP.NET client callbacks (the result is the control's text and a script), with the
// callback settings (waiting popup, disabled element) it hands to its client object.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls
{
    /// <summary>A control that shows a waiting popup during callbacks.</summary>
    public interface IWaitingPopupAutoFormat
    {
    }

    public class WaitingPopup
    {
        /// <summary>Transparency of the popup, 0 to 100.</summary>
        public int Transparency { get; set; }
    }

    /// <summary>Callback settings of a control: how its client object is built and what is shown while a callback runs.</summary>
    public class CallbackEnabler
    {
        private readonly CallbackWebControl m_host;

        public CallbackEnabler(CallbackWebControl host)
        {
            m_host = host;
            RenderConstructionStartupScript = true;
            HideOuterDiv = true;
            WaitingPopupText = "Waiting...";
            AutoFormat = "Default";
            WaitingPopup = new WaitingPopup();
        }

        public bool RenderConstructionStartupScript { get; set; }
        public bool HideOuterDiv { get; set; }
        public bool ShowWaitingPopupOnCallback { get; set; }
        public string WaitingPopupText { get; set; }
        public Color DisabledBackgroundColor { get; set; }
        public string AutoFormat { get; set; }
        public string DisableOnCallbackElementID { get; set; }
        public WaitingPopup WaitingPopup { get; }

        /// <summary>Script that stores the control's new view state in the page's view state field.</summary>
        public string GetViewStateUpdatingScript()
        {
            string state = m_host.GetViewStateString();
            return string.IsNullOrEmpty(state) ? string.Empty
                : "if(document.getElementById('__VIEWSTATE'))document.getElementById('__VIEWSTATE').value='" + state.Replace("\\", "\\\\").Replace("'", "\\'") + "';\n";
        }
    }

    /// <summary>
    /// A WebControl that answers client callbacks: RaiseCallbackEvent receives the argument, and the result
    /// sent back is the callback result text and script joined by a separator.
    /// </summary>
    public abstract class CallbackWebControl : WebControl, ICallbackEventHandler, INamingContainer
    {
        public const string ResultSeparator = "|sfscript|";
        private readonly string m_clientObjectPrefix;
        private string m_clientObjectId;

        protected CallbackWebControl(string clientObjectPrefix, object unused)
        {
            m_clientObjectPrefix = clientObjectPrefix ?? string.Empty;
            CallbackEnabler = new CallbackEnabler(this);
            EnableCallbacks = true;
        }

        [Browsable(false)]
        public CallbackEnabler CallbackEnabler { get; }

        [DefaultValue(true)]
        public bool EnableCallbacks { get; set; }

        /// <summary>Name of the client object; empty means the prefix and the ClientID are used.</summary>
        [DefaultValue("")]
        public string ClientObjectId
        {
            get { return m_clientObjectId ?? string.Empty; }
            set { m_clientObjectId = value; }
        }

        /// <summary>The client object name in use.</summary>
        protected string ClientObjectName
        {
            get { return ClientObjectId.Length > 0 ? ClientObjectId : m_clientObjectPrefix + ClientID; }
        }

        protected abstract string GetClientInstanceTypeName();
        protected abstract string GetClientObjectPropertySettingScript();

        /// <summary>Registers the control's client resources; the base registers the callback reference.</summary>
        protected virtual void RegisterResourceFiles()
        {
            if (Page != null && EnableCallbacks)
                Page.ClientScript.GetCallbackEventReference(this, "arg", "null", "null", true);
        }

        protected virtual string GetCallbackResultScript()
        {
            return CallbackEnabler.GetViewStateUpdatingScript();
        }

        /// <summary>The control rendered to HTML.</summary>
        protected virtual string GetCallbackResultText()
        {
            using (var sw = new StringWriter())
            using (var hw = new HtmlTextWriter(sw))
            {
                RenderControl(hw);
                hw.Flush();
                return sw.ToString();
            }
        }

        protected abstract void RaiseCallbackEvent(string eventArgument);

        internal string GetViewStateString()
        {
            object state = SaveViewState();
            if (state == null)
                return string.Empty;
            using (var w = new StringWriter())
            {
                new LosFormatter().Serialize(w, state);
                return w.ToString();
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterResourceFiles();
        }

        void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            RaiseCallbackEvent(eventArgument);
        }

        string ICallbackEventHandler.GetCallbackResult()
        {
            return GetCallbackResultText() + ResultSeparator + GetCallbackResultScript();
        }
    }

}

namespace Syncfusion.Web.UI.WebControls.Shared
{
    public class CallbackEventArgs : EventArgs
    {
        public CallbackEventArgs(string argument) { Argument = argument; }
        /// <summary>The argument the client passed to Refresh.</summary>
        public string Argument { get; }
    }

    public delegate void CallbackEventHandler(object sender, CallbackEventArgs e);

    /// <summary>Drag and drop settings of client objects.</summary>
    public class DragDropManager
    {
        public enum DraggingStyleType { Outline, Transparent, Solid }
    }
}

namespace Syncfusion.Web.UI.WebControls.Shared.Common.Designers
{
    /// <summary>Puts a property into a category of the property grid.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Event)]
    public class CategoryExAttribute : CategoryAttribute
    {
        public enum ECategory { Appearance, Behavior, ClientSide, Data, Layout, Misc }

        public CategoryExAttribute(ECategory category) : base(category == ECategory.ClientSide ? "Client-Side Events" : category.ToString()) { Category = category; }

        public new ECategory Category { get; }
    }
}

namespace Syncfusion.Web.UI.WebControls.Shared.Common.Controls.Designers
{
    /// <summary>Picks a waiting popup auto format in the designer: a list of the format names.</summary>
    public class WaitingPopupAutoFormatEditor : System.Drawing.Design.UITypeEditor
    {
    }
}
