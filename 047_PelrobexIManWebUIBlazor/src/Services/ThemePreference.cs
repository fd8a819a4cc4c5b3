namespace Pelrobex.IManWebUI.Blazor.Services;

/// <summary>
/// The chosen theme. System defers to the browser's prefers-color-scheme media query
/// </summary>
public enum ThemePreference { Light, Dark, System }
