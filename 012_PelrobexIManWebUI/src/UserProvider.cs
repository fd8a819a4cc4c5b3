using Pelrobex.Data.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Security.Claims;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// This provides the user account. The userId is passed to the DataServiceClient for subsequent server calls to identify whose data is being accessed. 
    /// This is ****NOT**** a security thing, it is just to ensure access is only to the data of interest.
    /// </summary>
    public class UserProvider : IUserProvider
    {
        public string UserId { get; private set; }
        public List<string> Role { get; private set; }

        /// <summary>
        /// The user id comes from the "sub" claim and the roles from every "role" claim. With no
        /// claims identity, or an empty subject, construction throws, so no provider ever exists
        /// without a user id.
        /// </summary>
        public UserProvider()
        {
            if (HttpContext.Current?.User?.Identity is ClaimsIdentity identity)
            {
                UserId = identity.Claims.FirstOrDefault(c => c.Type == "sub")?.Value; // OpenIddict native subject
                Role = identity.Claims
                                .Where(c => c.Type == "role")
                                .Select(c => c.Value)
                                .ToList();
            }

            // Validate Id is not null
            if (string.IsNullOrWhiteSpace(UserId))
                throw new UserProviderException("UserId cannot be null or empty. Ensure the user is authenticated.");
        }
    }


    [Serializable]
    public class UserProviderException : Exception
    {
        public UserProviderException(string message) : base(message) { }

        public UserProviderException(string message, Exception inner)
            : base(message, inner) { }

        protected UserProviderException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
