/*
 * Two line-item code strings, kept as shared public constants.
 */
namespace Pelrobex.Connectors.Sage50
{
    class Constants
    {
        #region Release Constants
        public const string LINE_SERVICE_ITEM = "S3";
        public const string LINE_MESSAGE_ITEM = "M";
        #endregion
    }
}
