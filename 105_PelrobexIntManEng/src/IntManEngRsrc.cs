// Resource class for IntManEngRsrc.resx, which the tree lacked: the texts this part's code reads.
namespace Pelrobex.IntManEng {
    /// <summary>
    /// Gives static, read-only access to this part's texts: each property passes its key to one
    /// shared ResourceManager, together with the culture held in Culture.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class IntManEngRsrc {
        
        /// <summary>
        /// Built by ResourceManager on its first read and reused afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Left null unless Culture is set, and while it is null, lookups follow the current
        /// thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Instances carry no state, since all members are static.
        /// </summary>
        internal IntManEngRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The name must equal the namespace plus class name of the embedded resources,
                    // or lookups throw MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.IntManEng.IntManEngRsrc", typeof(IntManEngRsrc).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Setting this changes later lookups through every property here, not just one.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Like each text property here, this gives null when the key is absent from the resources
        /// found.
        /// </summary>
        internal static string MISSING_ARGUMENTS {
            get {
                return ResourceManager.GetString("MISSING_ARGUMENTS", resourceCulture);
            }
        }

        internal static string INTEGRATION_STARTED {
            get {
                return ResourceManager.GetString("INTEGRATION_STARTED", resourceCulture);
            }
        }

        internal static string INTEGRATION_SUCCESS {
            get {
                return ResourceManager.GetString("INTEGRATION_SUCCESS", resourceCulture);
            }
        }

        internal static string INTEGRATION_DID_NOT_COMPLETE {
            get {
                return ResourceManager.GetString("INTEGRATION_DID_NOT_COMPLETE", resourceCulture);
            }
        }

        internal static string CHECK_ERRORS_TXT {
            get {
                return ResourceManager.GetString("CHECK_ERRORS_TXT", resourceCulture);
            }
        }
    }
}
