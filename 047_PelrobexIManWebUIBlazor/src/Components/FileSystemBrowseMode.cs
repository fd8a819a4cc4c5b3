namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Picker is the mode for choosing a path, as against Full browsing.
/// </summary>
public enum FileSystemBrowseMode
{
    Full,
    /// <summary>The explorer's name for Full browsing.</summary>
    Explorer = Full,
    Picker,
}
