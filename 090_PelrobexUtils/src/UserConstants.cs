/*
 * Exposes one public string constant, DefaultPassword, for other code to share.
 */
namespace Pelrobex.Utils
{
    public class UserConstants
    {
        public const string DefaultPassword = "DEFAULT_PASSWORD_PLACEHOLDER";
    }
}
