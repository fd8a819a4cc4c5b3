/*
 * Chooses whether the wrapper builds a form-post request or an XML request.
 */
namespace Pelrobex.Connectors.SagePay
{
    internal enum MessageType
    {
        Post,
        Xml
    }
}
