/*
 * Edits the properties of a file-reading IO controller: the file system, directory, file filter
 * and encoding. Each change handler stores its own value in a private field and then calls
 * EmitAsync. EmitAsync builds a fresh dictionary from all four fields and passes it to
 * PropertiesChanged, so the parent always receives the complete set.
 */
namespace Pelrobex.IManWebUI.Blazor.Components.IOControllers;

/// <summary>
/// Designer-time panel for <c>ReaderFileIOController</c>. Owns the file
/// system, browse path, read-control matching definition, and character
/// encoding fields. <see cref="Properties"/> is the
/// <see cref="WriterSetup.IOControllerDto"/>'s <c>Properties</c> dictionary
/// (propertyName→propertyValue); changes are committed back via
/// <see cref="PropertiesChanged"/>.
/// </summary>
public partial class ReaderFileIOControllerPanel
{
    /// <summary>
    /// These keys are the names used in the emitted dictionary; the file-name field is written
    /// under "filter".
    /// </summary>
    private const string PROP_FILESYSTEM = "filesystem";
    private const string PROP_FILE_DIR = "filedir";
    private const string PROP_FILE_FILTER = "filter";
    private const string PROP_ENCODING = "encoding";
    private const string DEFAULT_ENCODING = "utf-8";

    private Dictionary<string, string> _observedProperties;

    /// <summary>
    /// A field that is still null when emitted becomes an empty string, except encoding, which
    /// becomes "utf-8".
    /// </summary>
    private string? _fileSystemId;
    private string? _fileDir;
    private string? _fileName;
    private string? _encoding;

    [Parameter] public Dictionary<string, string> Properties { get; set; } = default!;

    [Parameter] public bool Enabled { get; set; }

    [Parameter] public bool IsBinary { get; set; }

    [Parameter] public EventCallback<Dictionary<string, string>> PropertiesChanged { get; set; }

    private async Task EmitAsync()
    {
        // The dictionary is rebuilt on every emit and holds only these four keys, so other entries
        // from Properties are not carried into it.
        Dictionary<string, string> properties = new Dictionary<string, string>
        {
            [PROP_FILESYSTEM] = _fileSystemId ?? string.Empty,
            [PROP_FILE_DIR]   = _fileDir      ?? string.Empty,
            [PROP_FILE_FILTER] = _fileName     ?? string.Empty,
            [PROP_ENCODING]   = _encoding     ?? DEFAULT_ENCODING
        };

        await PropertiesChanged.InvokeAsync(properties);
    }

    private async Task OnFileSystemSelectedAsync(string value)
    {
        _fileSystemId = value;
        await EmitAsync();
    }

    private async Task OnFileBrowseAsync(FileSystemBrowseResult result)
    {
        // A browse result always replaces the directory. It replaces the file name only when it
        // carries a non-empty one, so browsing to "/in" with no file keeps the previous filter.
        _fileDir = result.Directory;

        if (!string.IsNullOrEmpty(result.FileName))
        {
            _fileName = result.FileName;
        }

        await EmitAsync();
    }

    private async Task OnFileDirChangedAsync(string value)
    {
        _fileDir = value;
        
        await EmitAsync();
    }

    private async Task OnFileNameChangedAsync(string value)
    {
        _fileName = value;
        await EmitAsync();
    }

    private async Task OnEncodingChangedAsync(string? value)
    {
        // Clearing the encoding to null makes the next emit send "utf-8".
        _encoding = value;
        await EmitAsync();
    }
}
