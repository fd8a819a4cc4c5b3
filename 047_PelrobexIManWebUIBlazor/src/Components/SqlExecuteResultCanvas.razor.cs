namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Email body HTML with an optional internal stylesheet
/// </summary>
public sealed record EmailBodyValue(List<string> Body, bool UseInternalStylesheet)
{
    /// <summary>An empty body without the internal stylesheet (the body editor's starting value).</summary>
    public EmailBodyValue() : this(new List<string>(), false) { }
}
