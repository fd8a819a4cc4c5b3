// Resource class for DataServiceClientRsrc.resx, which the tree lacked: the texts this part's code reads.
namespace Pelrobex.DataService.Client {
    /// <summary>
    /// Each property hands its key and Culture to one shared ResourceManager, and the strings come
    /// from embedded resources named after this class.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class DataServiceClientRsrc {
        
        /// <summary>
        /// Cached after the first read of ResourceManager.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, so lookups use the calling thread's current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DataServiceClientRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // This base name has to match the embedded resources' namespace and class
                    // name, or GetString throws MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.DataService.Client.DataServiceClientRsrc", typeof(DataServiceClientRsrc).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // The field is static, so once it is set it applies to lookups from all threads.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Yields null rather than an error when the resources hold no such key.
        /// </summary>
        internal static string IMAN_DS_PXY_END_PNT_EXCEPTION {
            get {
                return ResourceManager.GetString("IMAN_DS_PXY_END_PNT_EXCEPTION", resourceCulture);
            }
        }

        internal static string IMAN_DS_PXY_SESSION_TERM_EXCEPTION {
            get {
                return ResourceManager.GetString("IMAN_DS_PXY_SESSION_TERM_EXCEPTION", resourceCulture);
            }
        }

        internal static string IMAN_DS_PXY_GENERAL_COMM_EXCEPTION {
            get {
                return ResourceManager.GetString("IMAN_DS_PXY_GENERAL_COMM_EXCEPTION", resourceCulture);
            }
        }
    }
}
