// Stand-in for the Syncfusion web resource manager: a control registers the client scripts, style sheets
// and HTML fragments it needs by file name; the manager turns each into a web-resource URL of the
// assembly and resource root registered for its scope and emits the script includes and link elements
// on the page once (FlushRegistrationData).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Syncfusion.Web.UI.WebControls.Shared.Common
{
    public enum EResourceScope { Startup, Component, Scripts, Shared, Window, ChartControl, Global, Common, Instance }

    public enum EResourceFileType { Script, Css, String, Image, CSS = Css }

    [Flags]
    public enum EResourceScript
    {
        None = 0, Common = 1, Popup = 2, GridCore = 4, GridPopupEditor = 8, Callback = 16,
        Base64 = 32, Buffer = 64, DiagramControl = 128, WebControlsOverviewJS = 256, ConstructionJS = 512, CallbackJS = 1024
    }

    public enum EResourceHtml { CommonIeStyle, CommonStyle, PrinterCommonTableCSS, PrinterCommonCSS }

    public delegate HtmlControl ResourceControlCreator(string link);

    public class WebResourceManager
    {
        private readonly Control host;
        private readonly Dictionary<EResourceScope, Type> assemblyTypes = new Dictionary<EResourceScope, Type>();
        private readonly Dictionary<string, string> roots = new Dictionary<string, string>();
        private readonly List<KeyValuePair<string, Func<HtmlControl>>> pending = new List<KeyValuePair<string, Func<HtmlControl>>>();
        private readonly List<KeyValuePair<string, string>> startupScripts = new List<KeyValuePair<string, string>>();

        public WebResourceManager(Control host) { this.host = host; }

        protected Page Page => host as Page ?? host?.Page;

        /// <summary>The common scripts every control of this library needs.</summary>
        public EResourceScript DefaultScriptResources => EResourceScript.Common | EResourceScript.Popup;

        protected void SetResourceAssemblyType(EResourceScope scope, Type type) => assemblyTypes[scope] = type;

        protected void SetResourceRoot(EResourceFileType fileType, EResourceScope scope, string root) => roots[fileType + "|" + scope] = root;

        private Type AssemblyType(EResourceScope scope)
            => assemblyTypes.TryGetValue(scope, out Type t) ? t : assemblyTypes.TryGetValue(EResourceScope.Component, out t) ? t : host?.GetType() ?? typeof(WebResourceManager);

        private string ResourceName(EResourceFileType fileType, EResourceScope scope, string fileName)
        {
            if (!roots.TryGetValue(fileType + "|" + scope, out string root) && !roots.TryGetValue(fileType + "|" + EResourceScope.Component, out root))
                return fileName;
            return root + "." + fileName;
        }

        /// <summary>The URL of an embedded resource of the scope's assembly.</summary>
        public string GetResourceUrl(EResourceFileType fileType, EResourceScope scope, string fileName)
        {
            Page page = Page;
            string name = ResourceName(fileType, scope, fileName);
            return page != null ? page.ClientScript.GetWebResourceUrl(AssemblyType(scope), name) : name;
        }

        public string GetWebResourceUrl(EResourceFileType fileType, EResourceScope scope, string fileName) => GetResourceUrl(fileType, scope, fileName);

        private readonly Dictionary<EResourceFileType, HTMLKeyValuePairsStorage> storages = new Dictionary<EResourceFileType, HTMLKeyValuePairsStorage>();

        /// <summary>Sets the names of the resources of a file type (such as images to preload) with their scopes.</summary>
        protected void SetStorageByType(EResourceFileType fileType, HTMLKeyValuePairsStorage storage) => storages[fileType] = storage;

        /// <summary>Image name to URL of each image set with SetStorageByType.</summary>
        public System.Collections.Hashtable ResolvedImageURLs
        {
            get
            {
                var result = new System.Collections.Hashtable();
                if (storages.TryGetValue(EResourceFileType.Image, out HTMLKeyValuePairsStorage images))
                    foreach (KeyValuePair<string, EResourceScope> image in images)
                        result[image.Key] = GetResourceUrl(EResourceFileType.Image, image.Value, image.Key);
                return result;
            }
        }

        /// <summary>A script key unique to the control: its client id with a prefix.</summary>
        public static string GenerateKeyUniqueID(string clientId) => "sf_" + clientId;

        public void RegisterClientScriptResource(string fileName, EResourceScope scope)
        {
            string url = GetResourceUrl(EResourceFileType.Script, scope, fileName);
            Enqueue(url, () => { var s = new HtmlGenericControl("script"); s.Attributes["type"] = "text/javascript"; s.Attributes["src"] = url; return s; });
        }

        public void RegisterTypedClientResource(int fileType, string fileName, EResourceScope scope, ResourceControlCreator createControl)
        {
            string url = GetResourceUrl((EResourceFileType)fileType, scope, fileName);
            Enqueue(url, () => createControl(url));
        }

        /// <summary>Registers the shared scripts named by the flags.</summary>
        public void RegisterCommonScriptSet(EResourceScript scripts)
        {
            foreach (EResourceScript s in Enum.GetValues(typeof(EResourceScript)))
                if (s != EResourceScript.None && (scripts & s) == s)
                    RegisterClientScriptResource(s + ".js", EResourceScope.Shared);
        }

        public void RegisterStandardCommonScriptSet() => RegisterCommonScriptSet(DefaultScriptResources);

        public void RegisterStartupScript(Control control, string key, string script)
        {
            if (Page != null)
                Page.ClientScript.RegisterStartupScript(typeof(WebResourceManager), key, script, true);
            else
                startupScripts.Add(new KeyValuePair<string, string>(key, script));
        }

        public string GetCommonHtmlWebResourceUrl(EResourceHtml resource) => GetResourceUrl(EResourceFileType.String, EResourceScope.Shared, resource + ".htm");

        /// <summary>The text of an embedded resource (style sheet or HTML fragment); empty when the assembly has none of that name.</summary>
        public string GetResourceBodyString(EResourceFileType fileType, EResourceScope scope, string fileName)
        {
            Assembly asm = AssemblyType(scope).Assembly;
            using (Stream s = asm.GetManifestResourceStream(ResourceName(fileType, scope, fileName)))
            {
                if (s == null)
                    return string.Empty;
                using (var r = new StreamReader(s))
                    return r.ReadToEnd();
            }
        }

        private void Enqueue(string key, Func<HtmlControl> create)
        {
            if (!pending.Exists(p => p.Key == key))
                pending.Add(new KeyValuePair<string, Func<HtmlControl>>(key, create));
        }

        /// <summary>Writes the registered resources into the page head (or as client script blocks) and the startup scripts.</summary>
        public void FlushRegistrationData()
        {
            Page page = Page;
            if (page == null)
                return;
            foreach (KeyValuePair<string, Func<HtmlControl>> p in pending)
            {
                string key = "sf_res_" + p.Key;
                if (page.Header != null)
                {
                    if (page.Items[key] == null)
                    {
                        page.Header.Controls.Add(p.Value());
                        page.Items[key] = true;
                    }
                }
                else if (!page.ClientScript.IsClientScriptIncludeRegistered(typeof(WebResourceManager), key))
                {
                    page.ClientScript.RegisterClientScriptInclude(typeof(WebResourceManager), key, p.Key);
                }
            }
            foreach (KeyValuePair<string, string> s in startupScripts)
                page.ClientScript.RegisterStartupScript(typeof(WebResourceManager), s.Key, s.Value, true);
            pending.Clear();
            startupScripts.Clear();
        }
    }
}
