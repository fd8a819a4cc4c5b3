/*
 * Serves the error route used by global exception handling. It reads the exception captured by the
 * exception-handler middleware, maps it to a status code, sets that code on the response and
 * returns both as an ErrorResponse. When no exception was captured, the result carries a null
 * exception and status 500.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Log.Model;
using System;

namespace Pelrobex.InternalServices.DataService
{    
    [ApiExplorerSettings(IgnoreApi = true)]
    [AllowAnonymous]
    public class ErrorsController : Controller
    {
        HttpContext _httpContext;
        public ErrorsController() { }
        internal ErrorsController(HttpContext httpContext)
        {
            _httpContext = httpContext;
        }

        [Route("error")]
        public ErrorResponse Error()
        {
            Exception exception = null;
            IExceptionHandlerFeature exceptionHandlerFeature = null;
            int statusCode = StatusCodes.Status500InternalServerError;

            // A context passed to the internal constructor takes precedence over the controller's
            // own HttpContext.
            if (_httpContext != null) {

                exceptionHandlerFeature = _httpContext.Features.Get<IExceptionHandlerFeature>();
            }
            else {
                exceptionHandlerFeature = HttpContext.Features.Get<IExceptionHandlerFeature>();
            }

            if (exceptionHandlerFeature != null)
            {
                exception = exceptionHandlerFeature.Error;
                statusCode = ExceptionStatusCodeMapper.Map(exception);
                //very important to keep the resonse status code in character with the exception being caught by global error handling
                if (this.Response != null)
                {
                    this.Response.StatusCode = statusCode;
                }
            }
            return new ErrorResponse(exception, statusCode);
        }
    }
}
