/*
 * Gives each request one correlation Guid, kept in HttpContext.Items under the header name, so
 * every call during the same request returns the same value.
 */
using Microsoft.AspNetCore.Http;
using System;

namespace Pelrobex.Data.Transform.HttpListener.Helpers
{
    public static class CorrelationIdAccessor
    {
        public const string HEADER_NAME = "X-Correlation-Id";

        public static Guid Get(HttpContext context)
        {
            if (context.Items.TryGetValue(HEADER_NAME, out var value) && value is Guid guid)
            {
                return guid;
            }

            var newGuid = Guid.NewGuid();
            context.Items[HEADER_NAME] = newGuid;
            return newGuid;
        }
    }
}
