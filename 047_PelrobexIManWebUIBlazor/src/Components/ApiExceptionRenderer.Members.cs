using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>The members ApiExceptionRenderer's render and message mapping call (they were missing).</summary>
public partial class ApiExceptionRenderer
{
    /// <summary>The Show/Hide button: flips the technical details.</summary>
    private void ToggleTechnicalDetails() => ShowTechnicalDetails = !ShowTechnicalDetails;

    /// <summary>An exception with no known pattern and no 4xx/5xx status (e.g. thrown before any response): its own message.</summary>
    private static string GetGenericErrorMessage(ApiException apiException) =>
        string.IsNullOrWhiteSpace(apiException.Message)
            ? "An unexpected error occurred. Please try again."
            : apiException.Message;
}
