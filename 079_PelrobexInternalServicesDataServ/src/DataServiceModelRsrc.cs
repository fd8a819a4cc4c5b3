// Resource class for DataServiceModelRsrc.resx (missing from the tree): the display text of this
// part's enums, read by ResourceConverter.
namespace Pelrobex.InternalServices.DataService.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class DataServiceModelRsrc {
        
        /// <summary>
        /// Created on the first read of ResourceManager and reused by every later read.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal DataServiceModelRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // There is no lock here, so two threads reading at once may each create a manager;
                // the last one assigned is kept, and both look up the same resources.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Lookups through this manager fail unless the base name matches the full name
                    // of the embedded resource in this assembly.
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.InternalServices.DataService.Model.DataServiceModelRsrc", typeof(DataServiceModelRsrc).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
