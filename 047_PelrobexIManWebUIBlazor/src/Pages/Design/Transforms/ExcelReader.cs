using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.JobDefinition.Model;
using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;
using Pelrobex.Resources;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Editor for the Excel reader transform.
/// </summary>
public class ExcelReader : ReaderEditorBase
{
    #region State

    /// <summary>
    /// Only one-to-one is offered; the trailing comma lets entries be added later.
    /// </summary>
    private static readonly eInputReaderHeirarchyType[] SUPPORTED_HIERARCHY_STYLES = [eInputReaderHeirarchyType.eInputReaderHeirarchyFlat,];
    private string _worksheetId = string.Empty;
    private int _headerRows;
    private int _footerRows;
    private int _mappingStyle;
    private int _hierarchyStyle;
    private int _onChangePosition;

    private List<KeyValuePair<int, string>> _mappingStyleItems = null!;
    private List<KeyValuePair<int, string>> _hierarchyStyleItems = null!;

    /// <summary>
    /// None offered: the record type positions are not in this version's model.
    /// </summary>
    private List<KeyValuePair<int, string>> RecordTypeFieldItems { get; } = [];

    #endregion
}
