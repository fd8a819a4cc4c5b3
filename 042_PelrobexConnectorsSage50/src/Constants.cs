/*
 * Holds two shared line-type code strings, "S3" and "M", for other connector classes.
 */
namespace Pelrobex.Connectors.Sage50
{
    internal class Constants
    {
        #region Constants : String

        public const string LINE_SERVICE_ITEM = "S3";
        public const string LINE_MESSAGE_ITEM = "M";

        #endregion

        #region Constants : Integers

        #endregion

    }
}
