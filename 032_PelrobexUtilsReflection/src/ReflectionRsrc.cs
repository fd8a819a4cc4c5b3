// Resource class for ReflectionRsrc.resx (missing from the tree): the messages of the add-in loader.
namespace Pelrobex.Utils.Reflection {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ReflectionRsrc {
        
        /// <summary>
        /// Created on first use of ResourceManager and then reused for every lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal ReflectionRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's name, namespace plus class,
                    // or the lookups fail.
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.Utils.Reflection.ReflectionRsrc", typeof(ReflectionRsrc).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// No culture is passed, so the text comes from the current UI culture, falling back to the
        /// neutral resources.
        /// </summary>
        internal static string ASSEM_LDR_INVALID_PATH {
            get {
                return ResourceManager.GetString("ASSEM_LDR_INVALID_PATH");
            }
        }
    }
}
