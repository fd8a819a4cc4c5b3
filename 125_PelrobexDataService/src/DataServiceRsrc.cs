// Resource class for DataServiceRsrc.resx, which the tree lacked: the texts this part's code reads.
namespace Pelrobex.Resources {
    /// <summary>
    /// This class gives strongly typed access to the data service's resource texts, with one static
    /// property per key.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class DataServiceRsrc {
        
        /// <summary>
        /// The manager is created on first use and then reused for every lookup after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// This stays null unless Culture is set, and a null culture makes GetString use the
        /// current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DataServiceRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the name of the embedded resource in this assembly,
                    // or GetString fails with a missing manifest resource error.
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.Resources.DataServiceRsrc", typeof(DataServiceRsrc).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Setting this changes the culture of every lookup in the class, for all threads.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each property looks up its key on every call. A key that is absent from the resources
        /// gives null.
        /// </summary>
        internal static string DATA_CACHE_CASCADE_EXCEPTION_MSG {
            get {
                return ResourceManager.GetString("DATA_CACHE_CASCADE_EXCEPTION_MSG", resourceCulture);
            }
        }

        internal static string DATA_CACHE_FILE_ERROR {
            get {
                return ResourceManager.GetString("DATA_CACHE_FILE_ERROR", resourceCulture);
            }
        }

        internal static string DATA_SVC_NOT_INITIALISED {
            get {
                return ResourceManager.GetString("DATA_SVC_NOT_INITIALISED", resourceCulture);
            }
        }

        internal static string JSON_TRANSFORM_DATA_EMPTY {
            get {
                return ResourceManager.GetString("JSON_TRANSFORM_DATA_EMPTY", resourceCulture);
            }
        }

        internal static string JSON_TRANSFORMER_EX {
            get {
                return ResourceManager.GetString("JSON_TRANSFORMER_EX", resourceCulture);
            }
        }
    }
}
