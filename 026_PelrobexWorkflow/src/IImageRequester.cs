/*
 * Contract that builds a document image from request name-value pairs.
 */
using System.Collections.Specialized;

namespace Pelrobex.Workflow
{
    public interface IImageRequester
    {
        IDocumentImage GetDocument(NameValueCollection request);
    }
}
