using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Pelrobex.JobDefinition.Model;
using Pelrobex.IManWebUI.Blazor.Components;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Editor for the file task transform: source file, destination folder and
/// destination file.
/// </summary>
public partial class FileTaskControl : TransformEditorBase
{
    /// <summary>Loads this transform's setup.</summary>
    protected override void DispatchLoadActions()
    {
        Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.FileTaskUseCase.LoadFileTaskAction(TransformHash));
    }

    #region State

    /// <summary>
    /// Static and readonly, so it is assigned once per type and shared by all editors.
    /// </summary>
    private static readonly List<MergeFieldStaticItem> DestinationFileTokens;

    private FileTask? _fileTask;
    private bool _fileTaskLoaded;
    private TransformFieldsDto? _mappedFields;

    private List<MergeFieldRecord>? _records;

    #endregion

    #region Predicates

    protected bool ControlsEnabled { get; } = true;

    /// <summary>
    /// All three enable flags follow ControlsEnabled, which is always true here.
    /// </summary>
    protected bool EnableSourceFile => this.ControlsEnabled;

    protected bool EnableDestDir => this.ControlsEnabled;

    protected bool EnableDestFile => this.ControlsEnabled;

    /// <summary>
    /// The compression option shows only when the controls and the destination folder are both
    /// enabled.
    /// </summary>
    protected bool ShowCompression => this.ControlsEnabled && this.EnableDestDir;

    /// <summary>
    /// True when the selected direction is unzip.
    /// </summary>
    protected bool IsUnzip => this._fileTask?.TaskAction == Pelrobex.Resources.eNonDataFileSystemTask.eFileTaskUnzipFile;

    /// <summary>
    /// Label for the destination-file input; under Unzip it names the file to extract.
    /// </summary>
    protected string DestinationFileLabel => this.IsUnzip ? "Unzip File" : "Destination File (optional)";

    /// <summary>Label for <c>AddToExisting</c> — "Add to Existing Dest Dir" under Unzip, "Add to Existing Zip" under every other direction.</summary>
    protected string AddToExistingLabel => this.IsUnzip ? "Add to Existing Dest Dir" : "Add to Existing Zip";

    /// <summary>
    /// Follows the destination folder switch, not a stored setting.
    /// </summary>
    protected bool CompressionFlag => this.EnableDestDir;

    #endregion
}
