/*
 * Shared names: the environment variable, its Development and Production values, and the
 * authorized HTTP client name.
 */
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor;

public class BlazorConstants
{
    public const string EnvironmentVariable = "ASPNETCORE_ENVIRONMENT";

    public const string Development = "Development";
    public const string Production = "Production";

    public const string AuthorizedHttpClientName = "authorizedClient";
}
