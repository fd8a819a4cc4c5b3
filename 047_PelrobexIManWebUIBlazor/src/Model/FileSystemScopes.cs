namespace Pelrobex.IManWebUI.Blazor.Model;

/// <summary>
/// Client-side mirror of <c>FileSystemScopes</c> in the server's <c>Controllers.FileSystem.Model</c>.
/// </summary>
public static class FileSystemScopes
{
    /// <summary>
    /// File-system browser: current view of the process file system
    /// </summary>
    public const string BROWSE = "Browse";

    /// <summary>
    /// File-system browser: pick one of a transform's targets
    /// </summary>
    public const string SELECTABLE_TARGET = "SelectableTarget";

    /// <summary>
    /// File-system browser: managed connection inputs (root path)
    /// </summary>
    public const string SETUP = "Setup";
}
