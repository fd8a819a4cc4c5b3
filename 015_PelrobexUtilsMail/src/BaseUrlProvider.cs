/*
 * Mutable holder for the base URL that HTTP callers put in front of request paths.
 */
namespace Pelrobex.Utils.Mail
{
    public class BaseUrlProvider
    {
        public string BaseUrl { get; set; }
    }
}
