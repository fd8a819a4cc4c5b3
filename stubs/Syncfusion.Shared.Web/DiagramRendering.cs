// Stand-in for the Syncfusion web renderer framework the diagram web controls render through: a renderer
// that adds the control's HTML elements as child controls (Render) after registering its resources and
// startup script (PreRender), the contexts handed to both passes, and the client script manager that
// writes the script creating the control's client object with its definition and settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Syncfusion.Web.UI.WebControls.Shared.Common
{
    public class PreRenderingContext
    {
        public PreRenderingContext(Page page, WebResourceManager webResources)
        {
            Page = page;
            WebResources = webResources ?? new WebResourceManager(page);
        }

        public Page Page { get; }
        public WebResourceManager WebResources { get; }
    }

    /// <summary>The render pass: the output writer and a stack of controls that elements are added under.</summary>
    public class RenderingContext : PreRenderingContext
    {
        private readonly Stack<Control> m_controls = new Stack<Control>();

        public RenderingContext(Page page, WebResourceManager webResources) : base(page, webResources) { }

        public HtmlTextWriter Output { get; set; }
        public Control CurrentControl { get { return m_controls.Count > 0 ? m_controls.Peek() : null; } }
        public void PushCurrentControl(Control control) { m_controls.Push(control); }
        public Control PopCurrentControl() { return m_controls.Count > 0 ? m_controls.Pop() : null; }
    }

    public abstract class CommonRendererBase
    {
        protected CommonRendererBase(Control hostControl) { HostControl = hostControl; }

        public Control HostControl { get; }

        public abstract void PreRender(PreRenderingContext prcContext);
        public abstract void Render(RenderingContext rcContext);
    }

    /// <summary>Image names and the URLs they resolve to, for preloading on the client.</summary>
    public class HTMLKeyValuePairsStorage : IEnumerable
    {
        private readonly List<KeyValuePair<string, EResourceScope>> m_items = new List<KeyValuePair<string, EResourceScope>>();

        public void Add(string name, object value, EResourceScope scope)
        {
            m_items.Add(new KeyValuePair<string, EResourceScope>(name, scope));
        }

        public int Count { get { return m_items.Count; } }
        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
    }

    /// <summary>
    /// Builds the script that creates a control's client object: "var obj = new Class({definition});"
    /// followed by one setter call per construction parameter that was set.
    /// </summary>
    public abstract class CommonClientScriptManager
    {
        private readonly Control m_host;
        private readonly List<KeyValuePair<string, string>> m_definition = new List<KeyValuePair<string, string>>();
        private readonly SortedDictionary<int, string> m_params = new SortedDictionary<int, string>();

        protected CommonClientScriptManager(Control ctrlHost, string sScriptObj)
        {
            m_host = ctrlHost;
            ScriptObjectName = sScriptObj;
        }

        public string ScriptObjectName { get; }
        public bool CreateDefinitionCode { get; set; }
        public bool IsClientOnly { get; set; }

        public abstract string GetScriptObjectClass();
        protected abstract string GetConstructionParamTempale(int nParamKey);

        protected string GetControlID(bool unique)
        {
            return unique ? m_host.UniqueID : m_host.ClientID;
        }

        protected void AddAncillaryDefinitionParam(string name, string value)
        {
            m_definition.RemoveAll(p => p.Key == name);
            m_definition.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>The definition object literal from the ancillary parameters.</summary>
        protected virtual string BuildControlDefinitionCode()
        {
            var sb = new StringBuilder("{");
            for (int i = 0; i < m_definition.Count; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append(m_definition[i].Key).Append(": ").Append(m_definition[i].Value);
            }
            sb.Append(IsClientOnly ? (m_definition.Count > 0 ? ", " : string.Empty) + "ClientOnly: true}" : "}");
            return sb.ToString();
        }

        protected void SetConstructionParamInternal(int nParamKey, string sValue)
        {
            m_params[nParamKey] = sValue;
        }

        public string ControlConstructionCode
        {
            get
            {
                var sb = new StringBuilder();
                sb.Append("var ").Append(ScriptObjectName).Append(" = new ").Append(GetScriptObjectClass()).Append('(');
                if (CreateDefinitionCode)
                    sb.Append(BuildControlDefinitionCode());
                sb.Append(");\n");
                foreach (KeyValuePair<int, string> p in m_params)
                    sb.AppendFormat(GetConstructionParamTempale(p.Key), ScriptObjectName, p.Value);
                return sb.ToString();
            }
        }
    }
}

namespace Syncfusion.Web.UI.WebControls.Shared
{
    public static class SFScriptManager
    {
        /// <summary>The text with characters that would end a script string literal escaped.</summary>
        public static string MakeStringAbsolute(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return text.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }
}

namespace Syncfusion.Web.UI.HTML
{
    /// <summary>A div element.</summary>
    public class HtmlBlockElement : HtmlGenericControl
    {
        public HtmlBlockElement() : base("div") { }
    }

    public static class HtmlColorConverter
    {
        /// <summary>A color from a Color, an HTML color string or nothing (Color.Empty).</summary>
        public static Color GetColor(object value)
        {
            if (value is Color c)
                return c;
            string s = value as string;
            return string.IsNullOrEmpty(s) ? Color.Empty : ColorTranslator.FromHtml(s);
        }
    }
}

namespace Syncfusion.Web.Utils
{
    /// <summary>The requesting browser, from the request's browser capabilities.</summary>
    public class BrowserCapabilities
    {
        public BrowserCapabilities(HttpRequest request)
        {
            HttpBrowserCapabilities b = request != null ? request.Browser : null;
            string name = b != null ? b.Browser ?? string.Empty : string.Empty;
            int major = b != null ? b.MajorVersion : 0;
            IsBrowserIE = name == "IE" || name == "InternetExplorer";
            IsBrowserIE7 = IsBrowserIE && major == 7;
            IsBrowserIE8 = IsBrowserIE && major == 8;
            IsBrowserMozilla = !IsBrowserIE && name.Length > 0;
        }

        public bool IsBrowserIE { get; }
        public bool IsBrowserIE7 { get; }
        public bool IsBrowserIE8 { get; }
        public bool IsBrowserMozilla { get; }
    }
}

namespace Syncfusion.Web.UI
{
    /// <summary>Visual effect of expanding and collapsing panels.</summary>
    public enum TransitionFilter { None, Fade, Slide, Wipe }
}
