/*
 * Reads the calling user's identity once, at construction, from the current HTTP context's claims.
 */
using Microsoft.AspNetCore.Http;
using Pelrobex.Data.Repository;
using Pelrobex.InternalServices.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.InternalServices.ClientCore
{
    public class UserProvider : IUserProvider
    {
        public string? UserId { get; private set; }
        public List<string>? Role { get; private set; }

        public UserProvider(IHttpContextAccessor httpContextAccessor)
        {
            var principal = httpContextAccessor.HttpContext?.User;
            UserId = principal?.Claims.FirstOrDefault(c => c.Type == "sub")?.Value;
            // Keeps every "role" claim value; a user with no such claims gets an empty list.
            Role = principal?.Claims.Where(c => c.Type == "role").Select(c => c.Value).ToList();
            // A missing context or "sub" claim throws here, so any constructed instance has a
            // UserId and a non-null Role.
            if (string.IsNullOrWhiteSpace(UserId)) throw new UserProviderException(ClientCoreRsrc.USERPROVIDER_NULL_EXCEPTION);
        }
    }
}
