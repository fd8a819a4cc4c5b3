namespace Pelrobex.InternalServices.Authorisation.Model;

/// <summary>
/// What the error view shows: the original status code, the OpenIddict error and its description, and how long to
/// wait when a rate limit refused the request.
/// </summary>
public class ErrorViewModel
{
    public int? StatusCode { get; set; }

    public string Error { get; set; }

    public string ErrorDescription { get; set; }

    public int? RetryAfterSeconds { get; set; }
}
