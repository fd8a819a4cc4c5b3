// Resource class for DBEvolutionRsrc.resx, which the tree lacked: the texts this part's code reads.
namespace Pelrobex.Utils.DBEvolution {
    /// <summary>
    /// Gives typed access to this assembly's DBEvolutionRsrc resources. Each property looks up its
    /// key through one shared ResourceManager, in Culture when it is set and otherwise in the
    /// thread's current UI culture.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class DBEvolutionRsrc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DBEvolutionRsrc() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is made on first access and reused for every later lookup.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's name, namespace plus class,
                    // or each lookup throws MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.Utils.DBEvolution.DBEvolutionRsrc", typeof(DBEvolutionRsrc).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Assigning null returns lookups to the thread's current UI culture.
            set {
                resourceCulture = value;
            }
        }

        internal static string COMPAT_LEVEL_RAISING {
            get {
                // GetString returns null if no culture, the neutral one included, holds the key.
                return ResourceManager.GetString("COMPAT_LEVEL_RAISING", resourceCulture);
            }
        }

        internal static string COMPAT_LEVEL_NOT_RAISED {
            get {
                return ResourceManager.GetString("COMPAT_LEVEL_NOT_RAISED", resourceCulture);
            }
        }

        /// <summary>
        /// DBTransformer uses this as a format string, with the name of the database being created
        /// as {0}.
        /// </summary>
        internal static string DB_CREATE_STATUS {
            get {
                return ResourceManager.GetString("DB_CREATE_STATUS", resourceCulture);
            }
        }

        /// <summary>
        /// DBTransformer formats this with the current database version before it runs the schema
        /// script.
        /// </summary>
        internal static string DB_SCHEMA_STATUS {
            get {
                return ResourceManager.GetString("DB_SCHEMA_STATUS", resourceCulture);
            }
        }

        internal static string FILE_IS_NOT_EMBEDDED {
            get {
                return ResourceManager.GetString("FILE_IS_NOT_EMBEDDED", resourceCulture);
            }
        }
    }
}
