using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.JobDefinition.Model;
using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;
using Pelrobex.Resources;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Editor for the Excel writer transform.
/// </summary>
public partial class ExcelWriter : WriterEditorBase
{
    #region Constants

    private const string OPTION_WORKSHEET_ID = "worksheetid";
    private const string OPTION_TEMPLATE = "template";
    private const string OPTION_VERSION = "version";
    private const string OPTION_HEADER_LENGTH = "headerlength";
    private const string OPTION_WRITE_HEADERS = "writeheaders";

    private const string ATTR_WRITE_HEADERS = "writeheaders";
    private const string ATTR_ROW_SPACING = "rowspacing";

    #endregion

    #region State

    private string _template = string.Empty;
    private int _version;
    private int _headerLength;
    private int _writeHeaders;
    private string _worksheetId = string.Empty;

    // Dropdown lists.
    private List<KeyValuePair<int, string>> _versionItems = null!;
    private List<KeyValuePair<int, string>> _writeHeadersItems = null!;

    /// <summary>
    /// Hidden when there is no setup or when the writer has one record only (no hierarchy).
    /// </summary>
    private bool ShowGroupHeaderOption => this.Setup is not null && this.Setup.Records.Count > 1;

    /// <summary>
    /// Needs a positive _writeHeaders and a non-one-to-one hierarchy; both must hold.
    /// </summary>
    private bool RecordGroupHeader => this._writeHeaders > 0 && this.ShowGroupHeaderOption;

    /// <summary>
    /// Blank, unparsable or values below 1 all give 1; for example "0" or "-3" gives 1 and "4"
    /// gives 4.
    /// </summary>
    private int RecordRowSpacing => string.IsNullOrWhiteSpace(this.SelectedWriterRecord?.Attributes.GetValueOrDefault(ATTR_ROW_SPACING))
        ? 1
        : int.TryParse(this.SelectedWriterRecord!.Attributes.GetValueOrDefault(ATTR_ROW_SPACING), out int parsed) ? Math.Max(1, parsed) : 1;

    #endregion

    #region Data save

    /// <summary>
    /// Saves the data.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation.</returns>
    protected override async Task SaveDataAsync()
    {
        await base.SaveDataAsync();
    }

    #region Group-header rebuild helpers

    /// <summary>
    /// Saves the group-header checkbox state on the selected record.
    /// </summary>
    /// <param name="enabled">Whether the checkbox is ticked.</param>
    private void PushGroupHeaderAttributeChange(bool enabled)
    {
        this.PersistWriterRecordAttributes(new Dictionary<string, string> { [ATTR_WRITE_HEADERS] = enabled.ToString() });
    }

    #endregion

    #endregion
}
