namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    using System;
    using Pelrobex.Resources;
    
    /// <summary>
    /// Data Transfer Object for the IsUnique Route Query
    /// </summary>
    public class IsUniqueRouteDto
    {
        /// <summary>
        /// Query input: Route with HttpMethod is what the uniqueness check compares.
        /// </summary>
        public String Route
        {
            get;
            set;
        }
        
        public HttpMethod HttpMethod
        {
            get;
            set;
        }
        
        /// <summary>
        /// An id that the route query can skip, so an endpoint does not clash with itself.
        /// </summary>
        public String HttpListenerEndpointId
        {
            get;
            set;
        }
    }
}
