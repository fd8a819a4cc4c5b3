/*
 * Serializable settings for a lookup answered over HTTP: a query URL, a content type, a return
 * path, a caching flag and headers. An optional WebBehaviourDto supplies the shared web behaviour
 * settings.
 */
namespace Pelrobex.Data.Repository.WebserviceLookup
{
    using System;
    using System.Collections.Generic;
    using Pelrobex.Data.Repository.WebBehaviours;
    using Pelrobex.Resources;
    using Pelrobex.Utils.Entities;
    
    [Serializable]
    public class WebserviceLookupDto
    {
        /// <summary>
        /// This private constant is used only as ContentType's initial value, so a new lookup
        /// assumes XML unless set otherwise.
        /// </summary>
        private const HttpContentType CONTENT_TYPE_DEFAULT = HttpContentType.Xml;
        
        public String LookupId
        {
            get;
            set;
        }
        
        public String Description
        {
            get;
            set;
        } = String.Empty;
        
        public HttpContentType ContentType
        {
            get;
            set;
        } = WebserviceLookupDto.CONTENT_TYPE_DEFAULT;
        
        public String QueryUrl
        {
            get;
            set;
        } = String.Empty;
        
        public String ReturnPath
        {
            get;
            set;
        } = String.Empty;
        
        /// <summary>
        /// WebBehaviour is null until assigned.
        /// </summary>
        public WebBehaviourDto WebBehaviour
        {
            get;
            set;
        }
        
        public Boolean CacheLookup
        {
            get;
            set;
        }

        /// <summary>
        /// These Headers are separate from WebBehaviour.Headers, and both start null; nothing in
        /// this class merges them.
        /// </summary>
        public Dictionary<String, String> Headers
        {
            get;
            set;
        }
    }
}
