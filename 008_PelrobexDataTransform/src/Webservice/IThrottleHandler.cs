/*
 * A throttling link in the HTTP handler chain, configured from serialised settings.
 */
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using System;

namespace Pelrobex.Data.Transform.Webservice
{
    internal interface IThrottleHandler : IHttpExecuteHandler
    {
        void Initialise(String serializedSettings);
    }
}
