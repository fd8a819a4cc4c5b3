// Resource class for ScriptingRsrc.resx, which the tree lacked: the texts this part's code reads.
namespace Pelrobex.Scripting.Common.Loader {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ScriptingRsrc {
        
        /// <summary>
        /// Created on the first read of ResourceManager from the embedded resource of this assembly
        /// with the same base name, then reused for every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null until Culture is set, and ResourceManager then looks strings up for the
        /// current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ScriptingRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.Scripting.Common.Loader.ScriptingRsrc", typeof(ScriptingRsrc).Assembly);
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
        /// Looked up again on each read; GetString returns null if the resource set has no entry
        /// with this key.
        /// </summary>
        internal static string CODE_BRIDGE_ERROR {
            get {
                return ResourceManager.GetString("CODE_BRIDGE_ERROR", resourceCulture);
            }
        }

        internal static string OBJECT_BRIDGE_ERROR {
            get {
                return ResourceManager.GetString("OBJECT_BRIDGE_ERROR", resourceCulture);
            }
        }
    }
}
