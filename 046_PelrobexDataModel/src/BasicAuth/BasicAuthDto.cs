namespace Pelrobex.Data.Model.BasicAuth
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Front End Data Transfer Object 
    /// </summary>
    public class BasicAuthDto
    {
        /// <summary>
        ///     Gets or sets the BasicAuth Id.
        /// </summary>
        /// <value>The BasicAuth Id.</value>
        public String BasicAuthId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public String Description
        {
            get;
            set;
        }

        /// <summary>
        /// Null unless set.
        /// </summary>
        public Dictionary<String, String> Headers
        {
            get;
            set;
        }

        /// <summary>
        /// Stored as text; not checked to be a valid URL.
        /// </summary>
        public String TestUrl
        {
            get;
            set;
        }
    }
}
