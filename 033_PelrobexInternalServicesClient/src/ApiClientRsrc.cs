// Resource class for ApiClientRsrc.resx, which the tree lacked: the texts this part's code reads.
namespace Pelrobex.InternalServices.Client {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ApiClientRsrc {
        
        /// <summary>
        /// Created on first use and shared by both message properties.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Left null unless Culture is set; null makes each lookup use the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ApiClientRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.InternalServices.Client.ApiClientRsrc", typeof(ApiClientRsrc).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Static, so setting it changes the language of every later message in the process, not
        /// one caller's.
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
        /// Each read looks the text up again; ResourceManager.GetString returns null for a key it
        /// does not hold.
        /// </summary>
        internal static string API_EXCEPTION {
            get {
                return ResourceManager.GetString("API_EXCEPTION", resourceCulture);
            }
        }

        /// <summary>
        /// Read the same way as API_EXCEPTION, with the culture in resourceCulture.
        /// </summary>
        internal static string API_TIMEOUT {
            get {
                return ResourceManager.GetString("API_TIMEOUT", resourceCulture);
            }
        }
    }
}
