/*
 * Plain settable properties reporting database, configuration, product update and software version
 * strings, plus a flag for two-factor authentication.
 */
namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class DBVersion
    {
        public string DbVersion { get; set; }
        public string ConfigVersion { get; set; }
        public string ProductUpdate { get; set; }
        public string SoftwareVersion { get; set; }
        public bool TwoFactorEnabled { get; set; }
    }
}
