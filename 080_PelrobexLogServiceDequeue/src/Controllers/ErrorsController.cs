/*
 * Serves the "error" route that the exception handler middleware re-executes to outside
 * Development. It reads the caught exception from IExceptionHandlerFeature and maps it to a status
 * code with ExceptionStatusCodeMapper. It then writes that status to the response and returns both
 * in an ErrorResponse. Without the feature, the exception stays null and the status stays 500.
 */
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Log.Model;

namespace Pelrobex.LogService.Dequeue.Controllers;

/// <summary>
/// Central exception handler.
/// </summary>
[AllowAnonymous]
[ApiExplorerSettings(IgnoreApi = true)]
public class ErrorsController : Controller
{
    /// <summary>
    /// Set only by the test constructor; when null, the action reads the controller's own
    /// HttpContext instead.
    /// </summary>
    private HttpContext _httpContext;

    /// <summary>
    /// DI
    /// <inheritdoc/>
    /// </summary>
    public ErrorsController() { }

    /// <summary>
    /// Test Constructor
    /// </summary>
    /// <param name="httpContext"></param>
    internal ErrorsController(HttpContext httpContext)
    {
        _httpContext = httpContext;
    }

    [Route("error")]
    public ErrorResponse Error()
    {
        Exception? exception = null;
        IExceptionHandlerFeature? exceptionHandler = null;
        int statusCode = 500;
        if (_httpContext is not null)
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
            // With the test constructor there is no controller context, so Response is null and
            // only the returned body carries the status.
            if (Response != null)
            {
                Response.StatusCode = statusCode;
            }
        }
        return new ErrorResponse(exception, statusCode);
    }
}
