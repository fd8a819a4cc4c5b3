namespace Pelrobex.Data.Transform.Webservices
{
    /// <summary>
    /// Marks a paging handler that pages by rewriting the request body, so the request carries a
    /// body (JSONBodyPageRequest, XmlBodyPageRequest).
    /// </summary>
    public interface IPostableBodyPageRequest
    {
    }
}
