/*
 * Holds the unlock code that PopServer.Initialise passes to Chilkat's UnlockComponent.
 */
namespace Pelrobex.Utils.Mail
{
    internal class ChikatConst
    {
        public const string LIC_KEY = @"<CHILKAT_UNLOCK_CODE>";
    }
}
