using Pelrobex.Resources;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Converts an enumeration into its respective description
    /// Using a Resource.
    /// </summary>
    class Sage200ResourceConverter : ResourceEnumConverter
    {
        /// <summary>
        /// Looks up the descriptions of the given enum type's values in the Sage200Rsrc resources.
        /// </summary>
        public Sage200ResourceConverter(System.Type type)
            : base(type, Sage200Rsrc.ResourceManager)
        {
        }
    }
}
