using System;
using System.Linq;

namespace Microsoft.AspNetCore.Components.WebAssembly.Authentication.Internal
{
    // This is a copy of AccessTokenProviderAccessor from Microsoft.AspNetCore.Components.WebAssembly.Authentication
    // the reason for doing this is so we can use AccessTokenProvider when we are debugging from our local 
    // IManWeb

    internal class DevelopmentAccessTokenProviderAccessor : IAccessTokenProviderAccessor
    {
        private readonly IServiceProvider _provider;

        public DevelopmentAccessTokenProviderAccessor(IServiceProvider provider)
        {
            _provider = provider;
        }
        IAccessTokenProvider _tokenProvider;
        /// <summary>
        /// Get-only auto-property, so only a constructor or initializer of this class can assign
        /// it.
        /// </summary>
        public IAccessTokenProvider TokenProvider
        {
            get;
        }
    }
}
