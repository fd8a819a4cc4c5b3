/*
 * Serves the /error route that the exception handler re-executes failed requests to. It reads the
 * exception recorded by that handler, maps it to a status code, and returns both in an
 * ErrorResponse body.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.ClientCore;
using Pelrobex.InternalServices.ServiceDefaults;
using System;
using System.Text.Json.Serialization;

namespace Pelrobex.InternalServices.EntityPersistence
{
    [ApiExplorerSettings(IgnoreApi = true)]
    [AllowAnonymous]
    public class ErrorsController : Controller
    {
        Microsoft.AspNetCore.Http.HttpContext? _httpContext;
        public ErrorsController()
        {

        }

        /// <summary>
        /// Lets code in the same assembly supply the HttpContext to read from, instead of the
        /// controller's own.
        /// </summary>
        internal ErrorsController(Microsoft.AspNetCore.Http.HttpContext httpContext)
        {
            _httpContext = httpContext;
        }

        [Route("error")]
        public Pelrobex.Log.Model.ErrorResponse Error()
        {
            Exception? exception = null;
            IExceptionHandlerFeature? context = null;

            // The body reports 500 when no exception feature is present, for example when /error
            // is requested directly, but the response status is then left unchanged.
            var statusCode = 500;

            if (_httpContext != null)
            {
                context = _httpContext.Features.Get<IExceptionHandlerFeature>();
            }
            else
            {
                context = HttpContext.Features.Get<IExceptionHandlerFeature>();
            }

            if (context != null)
            {
                exception = context.Error;
                statusCode = Pelrobex.InternalServices.ServiceDefaults.ExceptionStatusCodeMapper.Map(exception);

                // Response is null when the controller has no request context, as happens when it
                // is built with the internal constructor.
                if (this.Response != null)
                {
                    this.Response.StatusCode = statusCode; // Set the HTTP status code
                }

            }

         

            return new Pelrobex.Log.Model.ErrorResponse(exception, statusCode);
        }
    }
}
