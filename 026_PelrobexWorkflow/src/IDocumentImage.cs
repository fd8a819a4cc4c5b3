/*
 * Describes a document image by its content type, file name and stream.
 */
using System.IO;

namespace Pelrobex.Workflow
{
    public interface IDocumentImage
    {
        string ContentType { get; set; }

        string FileName { get; set; }

        Stream DocumentStream { get; set; }
    }
}
