namespace Pelrobex.Utils
{
    /// <summary>
    /// Constants for Chilkat functionality
    /// </summary>
    public class ChikatConst
    {
        /// <summary>
        /// Key for unlocking the Chilkat modules
        /// </summary>
        public const string LIC_KEY = "CHILKAT_UNLOCK_CODE_PLACEHOLDER";
    }
}
