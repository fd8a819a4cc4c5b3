// Resource class for HttpControllerRsrc.resx, which the tree lacked: the texts this part's code reads.
namespace Pelrobex.IOControllers.HttpController {
    /// <summary>
    /// This class gives typed access to the HTTP controller's resource texts.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class HttpControllerRsrc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal HttpControllerRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created once on first use and reused for every lookup after that.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the name of the embedded resource, or lookups fail.
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.IOControllers.HttpController.HttpControllerRsrc", typeof(HttpControllerRsrc).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// The text is looked up on each call, using resourceCulture, or the current UI culture
        /// while that is null.
        /// </summary>
        internal static string IO_CONTROLLER_EOF_OR_BOF {
            get {
                return ResourceManager.GetString("IO_CONTROLLER_EOF_OR_BOF", resourceCulture);
            }
        }
    }
}
