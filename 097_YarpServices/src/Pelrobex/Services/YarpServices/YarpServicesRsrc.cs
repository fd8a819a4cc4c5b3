// Resource class for YarpServicesRsrc.resx, which the tree lacked: the texts this part's code reads.
namespace Pelrobex.Services.YarpServices {
    /// <summary>
    /// Each text property passes its key to one shared ResourceManager along with the culture set
    /// on Culture, so one change to Culture affects every later lookup.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class YarpServicesRsrc {
        
        /// <summary>
        /// Created on the first read of ResourceManager and then reused for every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null until Culture is set, so GetString uses the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal YarpServicesRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the namespace and name of the embedded resources,
                    // or lookups throw MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.Services.YarpServices.YarpServicesRsrc", typeof(YarpServicesRsrc).Assembly);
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
        /// Returns null when the resources found hold no such key.
        /// </summary>
        internal static string YARPSERVICE_UNHANDLED_ERROR_CANNOT_RESTART {
            get {
                return ResourceManager.GetString("YARPSERVICE_UNHANDLED_ERROR_CANNOT_RESTART", resourceCulture);
            }
        }
    }
}
