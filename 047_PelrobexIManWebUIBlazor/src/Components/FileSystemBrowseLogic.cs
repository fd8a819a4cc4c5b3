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

    /// <summary>Full browsing selects several items; a picker chooses one.</summary>
    public static bool AllowsMultipleSelection(FileSystemBrowseMode mode) => mode != FileSystemBrowseMode.Picker;

    /// <summary>
    /// The tree path the file manager opens at: the caller's path when given, else the file system's initial
    /// folder below its root, else the root.
    /// </summary>
    public static string ComputeOpeningPath(string rootPath, string? backendInitialPhysicalPath, string? openAtPath, FileSystemBrowseMode mode)
    {
        if (!string.IsNullOrWhiteSpace(openAtPath))
        {
            return ToVirtualPath(openAtPath);
        }
        if (string.IsNullOrEmpty(backendInitialPhysicalPath) || backendInitialPhysicalPath == ROOT_VIRTUAL_PATH)
        {
            return ROOT_VIRTUAL_PATH;
        }
        var initial = backendInitialPhysicalPath;
        if (!string.IsNullOrEmpty(rootPath) && initial.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
        {
            initial = initial.Substring(rootPath.Length);
        }
        return ToVirtualPath(initial);
    }

    /// <summary>A path with Windows or tree separators as "/a/b/".</summary>
    private static string ToVirtualPath(string path)
    {
        var parts = path.Replace(WINDOWS_SEPARATOR, ROOT_VIRTUAL_PATH).Replace(SEPARATOR, ROOT_VIRTUAL_PATH)
                        .Split(ROOT_VIRTUAL_PATH, StringSplitOptions.RemoveEmptyEntries)
                        .Where(part => part != SYNTHETIC_ROOT_NAME || path.Length == 0);
        var joined = string.Join(ROOT_VIRTUAL_PATH, parts);
        return joined.Length == 0 ? ROOT_VIRTUAL_PATH : ROOT_VIRTUAL_PATH + joined + ROOT_VIRTUAL_PATH;
    }

    /// <summary>The toolbar of a mode: the items kept in every mode and those the file system allows.</summary>
    public static List<string> ToolbarItems(FileSystemAffordances affordances, FileSystemBrowseMode mode)
    {
        var items = new List<string>(ALWAYS_TOOLBAR_ITEMS);
        if (mode != FileSystemBrowseMode.Picker)
        {
            if (affordances.AllowCreate) items.Add("NewFolder");
            if (affordances.AllowUpload) items.Add("Upload");
            if (affordances.AllowMoveCopy) items.AddRange(new[] { "Cut", "Copy", "Paste" });
            if (affordances.AllowDelete) items.Add("Delete");
            if (affordances.AllowDownload) items.Add("Download");
            if (affordances.AllowRename) items.Add("Rename");
        }
        items.AddRange(new[] { "SortBy", "Refresh", "View", "Details" });
        return items;
    }

    /// <summary>The context menu of a file or folder: open and details, then what the file system allows.</summary>
    public static string[] ContextItems(FileSystemAffordances affordances, FileSystemBrowseMode mode)
    {
        var items = new List<string> { "Open" };
        if (mode != FileSystemBrowseMode.Picker)
        {
            if (affordances.AllowDelete) items.Add("Delete");
            if (affordances.AllowDownload) items.Add("Download");
            if (affordances.AllowRename) items.Add("Rename");
        }
        items.Add("Details");
        return items.ToArray();
    }

    public static string[] LayoutItems(FileSystemAffordances affordances, FileSystemBrowseMode mode)
    {
        var items = new List<string>(ALWAYS_LAYOUT_ITEMS) { "SortBy", "View", "Refresh" };
        if (mode != FileSystemBrowseMode.Picker && affordances.AllowCreate) items.Add("NewFolder");
        if (mode != FileSystemBrowseMode.Picker && affordances.AllowUpload) items.Add("Upload");
        items.Add("Details");
        return items.ToArray();
    }
}
