using Pelrobex.Data.Model.FileIntegration;

using SyncfusionColumn = Syncfusion.Blazor.Grids.GridColumn;

namespace Pelrobex.IManWebUI.Blazor.Components;

public static class FileSystemBrowseLogic
{
    public const string ROOT_VIRTUAL_PATH = "/";

    private const string SYNTHETIC_ROOT_NAME = "Root";
    /// <summary>
    /// This is a path separator distinct from the Windows backslash held below.
    /// </summary>
    private const string SEPARATOR = "|";
    private const string WINDOWS_SEPARATOR = @"\";

    /// <summary>
    /// These toolbar items are kept in every browse mode.
    /// </summary>
    private static readonly string[] ALWAYS_TOOLBAR_ITEMS =
    {
        "Up",
        "Back",
        "Forward",
        "Search",
    };

    private static readonly string[] ALWAYS_LAYOUT_ITEMS = { "Grid" };
}
