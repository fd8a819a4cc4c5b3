namespace Pelrobex.IManWebUI.Blazor.Services;

/// <summary>
/// The concrete theme actually applied to the UI, after any <see cref="ThemePreference.System"/> preference
/// has been resolved against the OS. This — not the preference — is what drives the data-theme attribute
/// and Monaco's theme
/// </summary>
public enum AppliedTheme { Light, Dark }
