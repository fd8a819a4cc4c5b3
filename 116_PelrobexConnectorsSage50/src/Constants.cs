/*
 * Two shared line-item codes: S3 for service lines, M for message lines.
 */
namespace Pelrobex.Connectors.Sage50
{
    internal class Constants
    {
        public const string LINE_SERVICE_ITEM = "S3";
        public const string LINE_MESSAGE_ITEM = "M";
    }
}
