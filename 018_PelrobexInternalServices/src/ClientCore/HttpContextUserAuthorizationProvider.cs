/*
 * Supplies the incoming HTTP request's bearer token by reading its Authorization header again on
 * every access.
 */
using Microsoft.AspNetCore.Http;
using Pelrobex.InternalServices.Client;
using System;
using System.Linq;

namespace Pelrobex.InternalServices.ClientCore
{
    public class HttpContextUserAuthorizationProvider : IClientAuthenticationHeaderProvider
    {
        private readonly HttpRequest _request;
        public HttpContextUserAuthorizationProvider(HttpRequest request)
        {
            _request = request;
        }
        public string? AuthorizationHeader
        {
            get
            {
                var bearer = _request.Headers["Authorization"].FirstOrDefault();
                // Removes every case-sensitive "Bearer " occurrence, so "Bearer abc" yields "abc";
                // a missing header yields null.
                return bearer?.Replace("Bearer ", "");
            }
        }
    }
}
