using System;
using Pelrobex.Resources;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Method handles events fired before or after a HTTP resource call.  This is intended to allow a user to edit
    /// a HTTP request before it is made, or look at a HTTP response.  This methodology has been selected because
    /// we have no way of knowing how the user will want to use the interface
    /// </summary>
    public class BeforeWebActionEventArgs : EventArgs
    {
        /// <summary>
        /// Property gets the URL of the call
        /// </summary>
        public String Url { get; set; }

        /// <summary>
        /// Property gets/sets the HTTP action type of the request
        /// </summary>
        public Pelrobex.Resources.HttpVerb Action { get; set; }

        /// <summary>
        /// Property gets/sets whether the request is cancelled
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Property returns text data sent in the web request.
        /// </summary>
        public String TextData { get; set; }

        /// <summary>
        /// Property returns byte data sent in the web request. 
        /// </summary>
        public byte[] ByteData { get; set; }
    }

    /// <summary>
    /// Represents a method which handles "before web action" events
    /// </summary>
    [Obsolete("Internal Use Only")]
    public delegate void BeforeWebActionHandler(object sender, BeforeWebActionEventArgs e);

    /// <summary>
    /// Interface can be implemented to handle an outgoing HTTP request
    /// </summary>
    public interface IHttpRequestHandler
    {
        /// <summary>
        /// Called with the outgoing request so a handler can change it before it is sent.
        /// </summary>
        void OnRequest(ResettableHttpRequest request);
    }

    /// <summary>
    /// Method handles events fired before or after a HTTP resource call.  This is intended to allow a user to edit
    /// a HTTP request before it is made, or look at a HTTP response.  This methodology has been selected because
    /// we have no way of knowing how the user will want to use the interface
    /// </summary>
    public class PostWebActionEventArgs : EventArgs
    {
        /// <summary>
        /// Property gets the URL of the call
        /// </summary>
        public String Url { get; set; }

        /// <summary>
        /// Property gets/sets the HTTP action type of the request
        /// </summary>
        public HttpVerb Action { get; set; }

        /// <summary>
        /// Property returns text data sent in the web request.
        /// </summary>
        public String TextData { get; set; }

        /// <summary>
        /// Property returns byte data sent in the web request. 
        /// </summary>
        public byte[] ByteData { get; set; }

        /// <summary>
        /// Property returns the text data returned from the web request
        /// </summary>
        public String ReturnedTextData { get; set; }

        /// <summary>
        /// Property returns the byte data return from the web request
        /// </summary>
        public byte[] ReturnedByteData { get; set; }
    }

    /// <summary>
    /// Represents a method which handles "post web action" events
    /// </summary>
    [Obsolete("Internal Use Only")]
    public delegate void PostWebActionHandler(object sender, PostWebActionEventArgs e);
}
