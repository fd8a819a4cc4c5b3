/*
 * Serves the error route that Startup's exception handler re-executes outside Development. It
 * turns the recorded exception into an ErrorResponse with a mapped status code.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Log.Model;

namespace Pelrobex.InternalServices.Integration;

[AllowAnonymous]
[ApiExplorerSettings(IgnoreApi = true)]
public class ErrorsController : Controller
{
    private HttpContext? _httpContext;

    public ErrorsController()
    {
    }

    /// <summary>
    /// Lets a supplied HttpContext stand in for the controller's own; Error uses it when it is
    /// non-null.
    /// </summary>
    internal ErrorsController(HttpContext? httpContext)
    {
        _httpContext = httpContext;
    }
    [Route("error")]
    public ErrorResponse Error()
    {
        Exception? exception = null;

        IExceptionHandlerFeature? e = null;
        var statusCode = 500;

        if (_httpContext != null)
        {
            e = _httpContext.Features.Get<IExceptionHandlerFeature>();
        }
        else
        {
            e = HttpContext.Features.Get<IExceptionHandlerFeature>();
        }

        // If there is no exception feature, for example when the route is called directly, the
        // result carries a null exception and status 500, and the response status is left
        // unchanged.
        if (e != null)
        {
            exception = e.Error;
            statusCode = ExceptionStatusCodeMapper.Map(exception);

            if (Response != null)
                Response.StatusCode = statusCode;
        }

        return new ErrorResponse(exception, statusCode);
    }
}
