namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    using System;
    
    /// <summary>
    /// Data Transfer Object to Represent A User for a HttpListenerEndpoint
    /// </summary>
    public class PermittedWebUserDto
    {
        /// <summary>
        /// Gets or sets the webUser UserId.
        /// </summary>
        /// <value>The web user user identifier.</value>
        public String UserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Display name; UserId is the key.
        /// </summary>
        public String Name
        {
            get;
            set;
        }
    }
}
