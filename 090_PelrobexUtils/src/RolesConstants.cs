/*
 * Defines three role names as public string constants, each equal to its field name.
 */
namespace Pelrobex.Utils
{
    public class RolesConstants
    {
        public const string Admin = "Admin";
        public const string NonAdmin = "NonAdmin";
        public const string Enterprise = "Enterprise";
    }
}
