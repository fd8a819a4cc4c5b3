// Resource class for TenantProvidersRsrc.resx (missing from the tree): the messages of this part.
namespace Pelrobex.Tenancy.Providers {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class TenantProvidersRsrc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal TenantProvidersRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.Tenancy.Providers.TenantProvidersRsrc", typeof(TenantProvidersRsrc).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string INVALID_TENANT {
            get {
                return ResourceManager.GetString("INVALID_TENANT");
            }
        }
    }
}
