/*
 * Handles the "error" route, which the exception handler middleware re-executes into. It reads the
 * captured exception from the request features, maps it to an HTTP status and returns it wrapped
 * in an ErrorResponse. It needs no authentication and is hidden from API exploration.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Log.Model;

namespace Pelrobex.InternalServices.MetaData
{
    [AllowAnonymous]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ErrorsController : ControllerBase
    {
        private HttpContext? _httpContext;
        public ErrorsController()
        {

        } 
        
        /// <summary>
        /// Lets a caller supply the HttpContext directly instead of relying on the one set by MVC.
        /// </summary>
        internal ErrorsController(HttpContext httpContext)
        {
            _httpContext = httpContext;
        }
        
        [Route("error")]
        public ErrorResponse Error()
        {
            Exception? exception = null;
            IExceptionHandlerFeature? signalRExceptionHandlerFeature = null;
            // Used when no exception feature is present. In that case the response carries a null
            // exception and status 500.
            int status = StatusCodes.Status500InternalServerError;
            if (_httpContext != null)
            {
                signalRExceptionHandlerFeature = _httpContext.Features.Get<IExceptionHandlerFeature>();
            }
            else
            {
                signalRExceptionHandlerFeature = HttpContext.Features.Get<IExceptionHandlerFeature>();
            }

            if (signalRExceptionHandlerFeature != null)
            {
                exception = signalRExceptionHandlerFeature.Error;
                // The status comes from the exception's mapping rather than always being 500, and
                // is written to the response as well as the body.
                status = ExceptionStatusCodeMapper.Map(exception);
                if (Response != null)
                {
                    Response.StatusCode = status;
                }
            }

            return new ErrorResponse(exception, status);
        }
    }
}
