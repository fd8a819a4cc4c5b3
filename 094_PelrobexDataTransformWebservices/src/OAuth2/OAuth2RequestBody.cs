namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    /// <summary>
    /// OAuth2 RequestBody details
    /// </summary>
    /// <seealso cref="System.Object"/>
    internal class OAuth2RequestBody
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="OAuth2RequestBody"/> class.
        /// </summary>
        /// <param name="contentType">Type of the content.</param>
        /// <param name="content">The content.</param>
        public OAuth2RequestBody(string contentType, string content)
        {
            // Immutable pair: the body text and the content type to send it with.
            ContentType = contentType;
            Content = content;
        }

        /// <summary>
        /// Gets the type of the content.
        /// </summary>
        /// <value>
        /// The type of the content.
        /// </value>
        public string ContentType { get; }
        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        public string Content { get; }
    }
}
