// Resource class for ExcelConnectorRsrc.resx, which the tree lacked: the texts this part's code reads.
namespace Pelrobex.Connectors.Excel {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ExcelConnectorRsrc {
        
        /// <summary>
        /// Created on the first read of ResourceManager and reused for every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// While this is null, each lookup uses the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ExcelConnectorRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the full name of the embedded resources in this
                    // assembly, or lookups find no resources.
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.Connectors.Excel.ExcelConnectorRsrc", typeof(ExcelConnectorRsrc).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // The field is static, so a culture set here changes the language of every text
                // this class returns afterwards, for all callers.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each of these properties looks its key up again on every read, so a culture change
        /// applies on the next read. A key that is missing from the resources gives null.
        /// </summary>
        internal static string XL_CONNECTOR_CANNOT_LOAD_FILE {
            get {
                return ResourceManager.GetString("XL_CONNECTOR_CANNOT_LOAD_FILE", resourceCulture);
            }
        }

        internal static string XL_CONNECTOR_INVALID_VERSION {
            get {
                return ResourceManager.GetString("XL_CONNECTOR_INVALID_VERSION", resourceCulture);
            }
        }

        internal static string XL_CONNECTOR_WORKSHEET_DOES_NOT_EXIST {
            get {
                return ResourceManager.GetString("XL_CONNECTOR_WORKSHEET_DOES_NOT_EXIST", resourceCulture);
            }
        }
    }
}
