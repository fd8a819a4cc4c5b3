/*
 * Builds the model for the error view from up to three sources: the original status code of a
 * re-executed request, a retry-after value stored in the request items, and the OpenIddict server
 * response when one exists.
 */
using Pelrobex.InternalServices.Authorisation.Model;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Mvc;
using OpenIddict.Abstractions;

namespace Pelrobex.InternalServices.Authorisation.Controllers;

public class ErrorController : Controller
{
    [Route("error")]
    [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
    public IActionResult Error()
    {
        // This response is present only for requests handled by OpenIddict. Its error and
        // description are added on top of the status-code model.
        var response = HttpContext.GetOpenIddictServerResponse();
        if (response is null)
            return View(BuildStatusCodeModel());

        var model = BuildStatusCodeModel();
        model.Error = response.Error;
        model.ErrorDescription = response.ErrorDescription;
        return View(model);
    }

    private ErrorViewModel BuildStatusCodeModel()
    {
        var model = new ErrorViewModel();

        var reExecuteFeature = HttpContext.Features.Get<IStatusCodeReExecuteFeature>();
        if (reExecuteFeature != null)
        {
            model.StatusCode = reExecuteFeature.OriginalStatusCode;
        }

        // The value is used only when it is stored as an int. Any other type leaves
        // RetryAfterSeconds unset.
        if (HttpContext.Items.TryGetValue("rate-limit-retry-after-seconds", out var retryAfter) && retryAfter is int retryAfterSeconds)
        {
            model.RetryAfterSeconds = retryAfterSeconds;
        }

        return model;
    }
}
