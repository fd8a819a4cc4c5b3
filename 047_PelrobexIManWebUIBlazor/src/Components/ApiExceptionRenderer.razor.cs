/*
 * Renders an ApiException as a styled block: an optional title heading, a plain-language message
 * and, when toggled on, a technical panel showing the exception type, message, detail and
 * validation errors. GetUserFriendlyMessage builds the plain-language message. It first scans
 * Detail for known database or validation phrases and otherwise falls back to the HTTP status. The
 * showTechnicalDetails flag is the only state kept between renders. The action button reads it to
 * pick its text and icon, and calls ToggleTechnicalDetails on click. When Exception is null, only
 * the stylesheet is emitted.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class ApiExceptionRenderer: ComponentBase
{
    /// <summary>
    /// Starts false, so a new renderer shows only the title and the friendly message until the
    /// button is pressed.
    /// </summary>
    private bool showTechnicalDetails = false;

    [Parameter]
    public ApiException? Exception { get; set; }
    private bool ShowTechnicalDetails
    {
        get => showTechnicalDetails;
        set => showTechnicalDetails = value;
    }
    // Map technical errors to user-friendly messages
    private static readonly Dictionary<string, string> ErrorPatterns = new Dictionary<string, string>
    {
        { "UNIQUE constraint failed", "An item with this name already exists." },
        { "FOREIGN KEY constraint failed", "This operation cannot be completed because the item is referenced elsewhere." },
        { "value is not valid", "Please check that all required fields are filled in with valid data." }
    };

    /// <summary>
    /// Null whenever Exception is null; a null or empty title suppresses the h3 heading in
    /// BuildRenderTree.
    /// </summary>
    protected string? Title => 
        Exception?.Title;

    /// <summary>
    /// A pattern match wins over the status code: Detail "UNIQUE constraint failed: Items.Name"
    /// with Status 400 returns the duplicate-name message, not the generic request error. With no
    /// match, Status 500 or higher gives the server message, 401 and 403 the login message, 404 not
    /// found, other 4xx the input message, and anything below 400 (including 0) goes to
    /// GetGenericErrorMessage.
    /// </summary>
    private string GetUserFriendlyMessage(ApiException apiException)
    {
        // Check for specific error patterns first and return immediately for known patterns
        if (!string.IsNullOrEmpty(apiException.Detail))
        {
            foreach (var pattern in ErrorPatterns)
            {
                // Substring match ignoring case, so "unique CONSTRAINT failed" buried in a longer
                // database error still matches.
                if (apiException.Detail.Contains(pattern.Key, StringComparison.OrdinalIgnoreCase))
                {
                    // The first matching key ends the search; later patterns are not checked.
                    return pattern.Value;
                }
            }
        }

        // Fall back to status code-based messages
        return apiException.Status switch
        {
            >= 500 =>
                "Server error occurred. This may be a temporary issue - please try again. " +
                "If the problem persists, contact support.",
            >= 400 and < 500 =>
                apiException.Status switch
                {
                    401 or 403 =>
                        "Authentication error: Please log in again.",
                    404 =>
                        "The requested resource was not found.",
                    _ =>
                        "Request error occurred. Please check your input and try again."
                },
            _ =>
                GetGenericErrorMessage(apiException)
        };
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Exception != null)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "api-exception-content");

            if (!string.IsNullOrEmpty(Title))
            {
                builder.OpenElement(2, "h3");
                builder.AddAttribute(3, "class", "error-title");
                builder.AddContent(4, Title);
                builder.CloseElement();
            }

            builder.OpenElement(5, "p");
            builder.AddAttribute(6, "class", "error-message");
            builder.AddContent(7, GetUserFriendlyMessage(Exception));
            builder.CloseElement();

            // The panel is built only when the flag is set, so hidden details produce no markup at
            // all rather than being hidden by CSS.
            if (ShowTechnicalDetails)
            {
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "technical-details");
                builder.AddMarkupContent(10, "<div class=\"detail-item\"><span class=\"detail-label\">Technical Details:</span></div>");

                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "detail-item");
                builder.AddMarkupContent(13, "<span class=\"detail-label\">Error Type:</span>");
                builder.OpenElement(14, "span");
                builder.AddAttribute(15, "class", "detail-value");
                builder.AddContent(16, Exception.GetType().Name);
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "detail-section");
                builder.AddMarkupContent(20, "<div class=\"detail-label\">Message:</div>");
                builder.OpenElement(21, "div");
                // Messages over 200 characters get the scrollable detail-long style. A
                // 250-character message gives "detail-value detail-long", and a 50-character one
                // gives "detail-value " with a trailing space. A null Message yields a null
                // length, so the comparison is false and the short style is used.
                builder.AddAttribute(22, "class", "detail-value " + (Exception.Message?.Length > 200 ? "detail-long" : ""));
                builder.AddContent(23, Exception.Message);
                builder.CloseElement();
                builder.CloseElement();

                // Detail is always shown with the long style, since it often carries full database
                // or server error text.
                if (!string.IsNullOrEmpty(Exception.Detail))
                {
                    builder.OpenElement(24, "div");
                    builder.AddAttribute(25, "class", "detail-section");
                    builder.AddMarkupContent(26, "<div class=\"detail-label\">Detail:</div>");
                    builder.OpenElement(27, "div");
                    builder.AddAttribute(28, "class", "detail-value detail-long");
                    builder.AddContent(29, Exception.Detail);
                    builder.CloseElement();
                    builder.CloseElement();
                }

                // Null and empty error collections both skip the heading, so "Validation Errors:"
                // never appears without entries beneath it.
                if (Exception.Errors != null && Exception.Errors.Any())
                {
                    builder.AddMarkupContent(30, "<div class=\"detail-item\"><span class=\"detail-label\">Validation Errors:</span></div>");
                    // Each entry reuses sequence numbers 31 to 40 with no key, so the render diff
                    // matches rows by position.
                    foreach (var error in Exception.Errors)
                    {
                        builder.OpenElement(31, "div");
                        builder.AddAttribute(32, "class", "detail-item validation-error");
                        builder.OpenElement(33, "span");
                        builder.AddAttribute(34, "class", "detail-label");
                        builder.AddContent(35, error.Key);
                        builder.AddContent(36, ":");
                        builder.CloseElement();
                        builder.OpenElement(38, "span");
                        builder.AddAttribute(39, "class", "detail-value");
                        // All messages for one key share a line: a key with "Required" and "Too
                        // long" shows "Required, Too long".
                        builder.AddContent(40, string.Join(", ", error.Value));
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }

                builder.CloseElement();
            }

            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "error-actions");
            builder.OpenComponent<ActionButton>(43);
            // Text and icon describe the next action, so while details are shown the button reads
            // Hide and uses the hide icon.
            builder.AddComponentParameter(44, "ButtonText", ShowTechnicalDetails ? "Hide" : "Show");
            builder.AddComponentParameter(45, "IconName", ShowTechnicalDetails ? "hide.svg" : "see.svg");
            builder.AddComponentParameter(46, "OnClick", EventCallback.Factory.Create(this, ToggleTechnicalDetails));
            builder.AddComponentParameter(48, "Enabled", true);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        // Emitted outside the Exception check, so the styles are rendered even when there is
        // nothing else to show.
        builder.AddMarkupContent(47, """
            <style>
                .api-exception-content {
                    padding: 10px 0;
                }

                .error-title {
                    margin: 0 0 8px 0;
                    font-size: 1.1rem;
                    color: var(--th-danger-deep);
                }

                .error-message {
                    margin: 0 0 8px 0;
                }

                .technical-details {
                    margin-top: 15px;
                    padding: 10px 15px;
                    background-color: var(--th-code-bg);
                    border: 1px solid var(--th-code-border);
                    border-radius: 0.25rem;
                    font-family: 'Courier New', monospace;
                    font-size: 0.875rem;
                    max-height: 300px;
                    overflow-y: auto;
                    overflow-x: auto;
                    word-break: break-all;
                }

                .detail-item {
                    display: flex;
                    align-items: baseline;
                    margin-bottom: 4px;
                }

                .detail-section {
                    margin-bottom: 8px;
                }

                    .detail-section .detail-label {
                        margin-bottom: 4px;
                    }

                    .detail-item:last-child,
                    .detail-section:last-child {
                        margin-bottom: 0;
                    }

                .detail-label {
                    font-weight: bold;
                    margin-right: 8px;
                    flex-shrink: 0;
                }

                .detail-value {
                    word-break: break-word;
                    white-space: pre-wrap;
                }

                .detail-long {
                    display: block;
                    margin-top: 4px;
                    max-height: 200px;
                    overflow-y: auto;
                    padding: 4px;
                    background-color: var(--th-overlay-faint);
                    border-radius: 2px;
                }

                .validation-error {
                    margin-left: 20px;
                }

                .error-actions {
                    margin-top: 15px;
                    display: flex;
                    gap: 10px;
                }
            </style>
            """);
    }
}
