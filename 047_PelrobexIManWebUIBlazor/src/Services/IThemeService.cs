using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Services;

/// <summary>
/// The theme currently in force and the preference that produced it. The app bar toggle, Settings panel,
/// Monaco editors, and SfDiagram custom nodes all read this rather than tracking the browser locally.
/// </summary>
public interface IThemeService
{
    /// <summary>
    /// The preference currently in force — Light, Dark or System
    /// </summary>
    ThemePreference Preference { get; }

    /// <summary>
    /// The theme actually applied, after any System preference is resolved against the OS
    /// </summary>
    AppliedTheme Applied { get; }

    /// <summary>
    /// Fires when the applied theme changes
    /// </summary>
    event Action AppliedChanged;

    /// <summary>
    /// Fires when the preference changes
    /// </summary>
    event Action PreferenceChanged;

    /// <summary>
    /// Reads the current preference, resolving System against the OS
    /// </summary>
    Task InitialiseAsync();

    /// <summary>
    /// Applies the preference to the UI immediately and persists it
    /// </summary>
    Task SetPreferenceAsync(ThemePreference preference);
}
