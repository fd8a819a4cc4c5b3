// Resource class for ClientCoreRsrc.resx, which the tree lacked: the texts this part's code reads.
namespace Pelrobex.InternalServices.ClientCore {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ClientCoreRsrc {
        
        /// <summary>
        /// Filled on the first ResourceManager read and returned from then on.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Left null, lookups follow the thread's current UI culture; set it through Culture to fix
        /// one language.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ClientCoreRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the embedded resource's full name in this assembly,
                    // or no text is found.
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.InternalServices.ClientCore.ClientCoreRsrc", typeof(ClientCoreRsrc).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Static, so a value set here applies to every later lookup in the process.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Read from the resources on every access; null if the key is absent.
        /// </summary>
        internal static string USERPROVIDER_NULL_EXCEPTION {
            get {
                return ResourceManager.GetString("USERPROVIDER_NULL_EXCEPTION", resourceCulture);
            }
        }
    }
}
