/*
 * Describes one lookup made through a web service: the web behaviour to use, the query URL, the
 * content type, the path to the returned value, caching and extra headers.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Data.Model.WebBehaviours;

namespace Pelrobex.Data.Model.WebserviceLookup
{
    /// <summary>
    /// Webservice lookup for DSS reports to make via third-party webservices
    /// </summary>
    [Serializable]
    public class WebserviceLookupDto
    {
        public string LookupId { get; set; }

        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Starts null, because no behaviour is created here.
        /// </summary>
        public WebBehaviourDto WebBehaviour { get; set; }

        public HttpContentType ContentType { get; set; } = CONTENT_TYPE_DEFAULT;

        public string QueryUrl { get; set; } = string.Empty;

        public string ReturnPath { get; set; } = string.Empty;

        public bool CacheLookup { get; set; }

        /// <summary>
        /// Custom content headers
        /// </summary>
        public Dictionary<string, string> Headers { get; set; } 

        /// <summary>
        /// Used as the ContentType initialiser, so a new lookup asks for JSON content until it is
        /// changed.
        /// </summary>
        private const HttpContentType CONTENT_TYPE_DEFAULT = HttpContentType.eJSON;
    }
}
