/*
 * Serves the "error" route that Startup sets as the exception handler path outside development. It
 * takes the exception-handler feature from an injected context when the internal constructor
 * supplied one, otherwise from the request's own HttpContext. It maps the exception to a status
 * code and returns it in an ErrorResponse.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Log.Model;
using System;

namespace Pelrobex.InternalServices.EntityCheck
{
    [ApiExplorerSettings(IgnoreApi = true)]
    [AllowAnonymous]
    public class ErrorsController : Controller
    {
        private HttpContext? _httpContext;
        public ErrorsController()
        {
        }

        internal ErrorsController(HttpContext httpContext)
        {
            _httpContext = httpContext;
        }

        [Route("error")]
        public ErrorResponse Error()
        {
            Exception? exception = null;
            IExceptionHandlerFeature? exceptionHandler = null;
            // When no exception-handler feature is present, the response carries a null exception
            // and status 500.
            int statusCode = 500;
            if (_httpContext != null)
            {
                exceptionHandler = _httpContext.Features.Get<IExceptionHandlerFeature>();
            }
            else
            {
                exceptionHandler = HttpContext.Features.Get<IExceptionHandlerFeature>();
            }
            if (exceptionHandler != null)
            {
                exception = exceptionHandler.Error;
                statusCode = ExceptionStatusCodeMapper.Map(exception);
                // Response comes from the controller's own HttpContext, not the injected one, and
                // can be null when the controller was built outside MVC.
                if (Response is not null) Response.StatusCode = statusCode;
            }
            return new ErrorResponse(exception, statusCode);
        }
    }
}
