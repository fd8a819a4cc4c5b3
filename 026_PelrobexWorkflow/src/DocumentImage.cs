using System.IO;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Represents a image document.
    /// </summary>
    public class DocumentImage : IDocumentImage
    {
		#region IDocumentImage Members
		
		/// <summary>
		/// Gets or sets the content type.
		/// </summary>
		/// <value>The type of the content.</value>
		public string ContentType { get; set; }
		/// <summary>
		/// Gets or sets the name of the file.
		/// </summary>
		/// <value>The name of the file.</value>
		public string FileName { get; set; }
		/// <summary>
		/// Gets or sets the document stream.
		/// </summary>
		/// <value>The document stream.</value>
		public Stream DocumentStream { get; set; }
		
		#endregion
    }   
}
