namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Email body HTML with an optional internal stylesheet
/// </summary>
public sealed record EmailBodyValue(List<string> Body, bool UseInternalStylesheet);
