/*
 * Returns the Guid identifier assigned when a request is initiated.
 */
using System;

namespace Pelrobex.Services.AuthenticationProxy.Model
{
    public class InitiateRequestResult
    {
        public Guid RequestId { get; set; }
    }
}
