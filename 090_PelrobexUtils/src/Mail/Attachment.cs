using System.IO;
using System.Linq;
using Chilkat;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// This class represents an attachment to an email.
    /// </summary>
    public class Attachment
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Attachment()
        {
        }

        /// <summary>
        /// Creates an attachment instance from the given file.
        /// </summary>
        /// <param name="fileName">The FQDN of the file to load.</param>
        public Attachment(string fileName)
        {
            // The whole file is read into memory at construction, and Name keeps only the file
            // name without its directory.
            Data = File.ReadAllBytes(fileName);
            Name = Path.GetFileName(fileName);
        }

        /// <summary>
        /// Gets or sets the name of the attachment file.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the data comprising the attachment.
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Gets or sets data attachment with a stream. Does not set position of the stream in any way. It is advised
        /// that clients be mindful of their stream positions.
        /// </summary>
        public System.IO.Stream DataStream
        {
            // Each read returns a new stream at position zero over Data; reading it when Data is
            // null throws ArgumentNullException.
            get { return new MemoryStream(Data); }
            set { Data = StreamUtil.ReadAllBytes(value); }
        }
    }
}
