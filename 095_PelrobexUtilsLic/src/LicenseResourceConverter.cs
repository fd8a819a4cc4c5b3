/*
 * Builds a ResourceEnumConverter for the given type, backed by the LicRsrc resource manager.
 */
using Pelrobex.Resources;

namespace Pelrobex.Utils.Lic
{
    public class LicenseResourceConverter : ResourceEnumConverter
    {
        public LicenseResourceConverter(System.Type type) : base(type, LicRsrc.ResourceManager)
        {
        }
    }
}
