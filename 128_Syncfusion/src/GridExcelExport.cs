/*
 * Walks the display elements of a grouping grid and writes them into an XlsIO workbook, then saves
 * it as xls to a server path or to the current HTTP response. Export sets the nesting flags,
 * creates a workbook when none was supplied, and runs GridExport, which recurses through
 * IterateElements and IterateItems into one Process method per element kind. Those methods share a
 * running row counter and a column offset passed by reference, plus instance fields that carry
 * column-set offsets and a caption flag between calls. Styles, borders and row heights follow the
 * grid's autoformat name, and FormatExcelCellHandler receives most written cells before the
 * completion event and the save.
 */
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using System;
using System.IO;
using System.Drawing;
using System.Data;
using Syncfusion.Pdf.Barcode;
#region XlsIO
using Syncfusion.XlsIO;
using System.Collections;
using System.Collections.Generic;
#endregion
using System.Web;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Grid;
using Syncfusion.Web.UI.WebControls.Shared.Common;

/// <summary>
/// Signature for handlers of FormatExcelCellHandler, which receive the worksheet range just written
/// together with the grid element it came from.
/// </summary>
public delegate void ExportExcelCellHandler(object sender, ExcelExportEventArgs e);
/// <summary>
/// Signature for handlers of ExcelOnCompleteHandler, which receive the finished workbook after all
/// rows are written but before it is saved.
/// </summary>
public delegate void OnExportExcelCompleteHandler(object sender, OnExportExcelEventArgs e);
/// <summary>
/// Exporter that overrides the base class hooks for writing cells, copying styles and borders, and
/// setting row heights, so that every value lands in the worksheet returned by Sheet.
/// </summary>
public class GridExcelExport : GridExportBase
{
    /// <summary>
    /// Raised once per written cell by the caption, stacked header, column header, record and
    /// summary handlers; cells written for column sets do not raise it. Handlers can change the
    /// range's value or format because the event fires after the value, style and border are set.
    /// </summary>
    public event ExportExcelCellHandler FormatExcelCellHandler;
    /// <summary>
    /// Raised once per Export call with the workbook, after GridExport and before SaveAs, so
    /// changes a handler makes to the workbook are part of the saved file.
    /// </summary>
    public event OnExportExcelCompleteHandler ExcelOnCompleteHandler;
    /// <summary>
    /// Raises FormatExcelCellHandler only when at least one handler is attached; a derived class
    /// can override this to intercept every cell notification.
    /// </summary>
    protected virtual void OnFormatExcelCell(ExcelExportEventArgs e)
    {
        if (FormatExcelCellHandler != null)
            FormatExcelCellHandler(this, e);
    }
    /// <summary>
    /// Raises ExcelOnCompleteHandler when attached; the event args wrap the same _workbook instance
    /// that Export saves right afterwards.
    /// </summary>
    protected virtual void OnCompleteExcelExport(OnExportExcelEventArgs e)
    {
        if (ExcelOnCompleteHandler != null)
            ExcelOnCompleteHandler(this, e);
    }
    /// <summary>
    /// Grid whose TableDescriptor, Table, paging and autoformat drive the whole export; set by
    /// every constructor.
    /// </summary>
    private GridGroupingControl _gridGroupingControl;
    /// <summary>
    /// Boxed bool that stays null until UseAutoformat is assigned, so the getter can tell "never
    /// set" apart from an explicit false.
    /// </summary>
    private object _useAutoformat;
    /// <summary>
    /// Selects which elements IterateElements exports: Custom uses the stored range, Visible uses
    /// the current page when paging is active, and any other value exports every element. It also
    /// decides whether ProcessRecordRow requires a record to be expanded before descending into its
    /// nested tables.
    /// </summary>
    private ConverterOptionsExt _converterOptions;
    /// <summary>
    /// Number of visible columns taken at construction, or a smaller count given to the ColCount
    /// constructor; it is only read back through the ColCount property.
    /// </summary>
    private int _colCount;
    private bool _exportNestedTable = true;
    private bool _exportboderStyles = true;
    private bool _isApplyStyles = true;

    /// <summary>
    /// Row counter value where the next export begins; GridExport writes the final counter back
    /// here, so a second export on the same instance continues below the rows of the first.
    /// </summary>
    private int _startIndex;
    /// <summary>
    /// Chooses the worksheet through Sheet: zero means the first sheet, and any positive value
    /// means the last sheet after Sheet has created enough sheets.
    /// </summary>
    private int _sheetIndex;
    /// <summary>
    /// Number of elements in the first nested table of each expanded record, recomputed by every
    /// PartialExport call and added to its end index so that expanded children do not shorten the
    /// exported range.
    /// </summary>
    private int vNestedCount = 0;
    /// <summary>
    /// Set the first time a caption is skipped while captions are hidden but columns are grouped;
    /// afterwards later captions are written. It is never cleared here, so it persists across
    /// Export calls on the same instance.
    /// </summary>
    private bool val;
    private int headCount = 0;

    /// <summary>
    /// Start and end element positions used only when the converter option is Custom; both stay 0
    /// unless the range constructor sets them.
    /// </summary>
    private int _rangeStartInx;
    private int _rangeEndInx;

    private string _fileName;
    /// <summary>
    /// Default version given to a newly created engine in the parameterless Export; the save type
    /// is xls in both Export overloads regardless of this value.
    /// </summary>
    private ExcelVersion _excelVersion;
    /// <summary>
    /// Server saves to FileName on disk; any other value streams the file through the current HTTP
    /// response.
    /// </summary>
    private SaveIn _type;
    /// <summary>
    /// Set by Export when the table has relations; MergeCells then merges one extra column and
    /// ProcessCaption borders one extra column.
    /// </summary>
    private bool _isNested;
    /// <summary>
    /// Set by Export when records span more than one row; it has the same widening effect on merges
    /// and caption borders as _isNested, and IterateElements reads RowsPerRecord directly to pair
    /// elements.
    /// </summary>
    private bool _isMultiRow;

    /// <summary>
    /// Workbook that receives all cells; when a constructor supplies it, the parameterless Export
    /// writes into it without creating, closing or disposing an engine.
    /// </summary>
    protected IWorkbook _workbook;

    #region Constructors
    
    /// <summary>
    /// Base constructor; all other constructors chain here, so _colCount always starts at the
    /// table's visible column count.
    /// </summary>
    public GridExcelExport(GridGroupingControl GridContainer)
    {
        _gridGroupingControl = GridContainer;
        _colCount = _gridGroupingControl.TableDescriptor.VisibleColumns.Count;
    }
    public GridExcelExport(GridGroupingControl GridContainer, string fileName)
        : this(GridContainer)
    {
        _fileName = fileName;
        _gridGroupingControl = GridContainer;
    }
    /// <summary>
    /// Supplying a workbook makes Export write into that workbook and leave it open, since Export
    /// closes only a workbook it created itself.
    /// </summary>
    public GridExcelExport(GridGroupingControl GridContainer, string fileName,IWorkbook workbook, SaveIn savetype)
        : this(GridContainer)
    {
        _fileName = fileName;
        _workbook = workbook;
        _gridGroupingControl = GridContainer;
        _type = savetype;
    
    }

    public GridExcelExport(GridGroupingControl GridContainer, string fileName, SaveIn savetype)
        : this(GridContainer)
    {
        _fileName = fileName;
        _gridGroupingControl = GridContainer;
        _type = savetype;

    }
    /// <summary>
    /// Constructors without a SaveIn argument leave _type at its default, and Export compares it
    /// with Server to choose between a disk file and the HTTP response.
    /// </summary>
    public GridExcelExport(GridGroupingControl GridContainer, string fileName, ConverterOptionsExt ConverterOptionsExt)
        : this(GridContainer)
    {
        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
    }
    /// <summary>
    /// The start and end indexes are only read when the converter option is Custom; PartialExport
    /// then turns them into element positions by adding the header element count.
    /// </summary>
    public GridExcelExport(GridGroupingControl GridContainer, string fileName, ConverterOptionsExt ConverterOptionsExt, int rangeStartIndex, int rangeEndIndex)
        : this(GridContainer)
    {
        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
        _rangeStartInx = rangeStartIndex;
        _rangeEndInx = rangeEndIndex;
    }
    public GridExcelExport(GridGroupingControl GridContainer, string fileName, ConverterOptionsExt ConverterOptionsExt, ExcelVersion excelVersion)
        : this(GridContainer)
    {
        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
        _excelVersion = excelVersion;
    }
    /// <summary>
    /// Chains to the file-name and options constructor, then narrows _colCount. For example, with 5
    /// visible columns a ColCount of 3 is stored, while 6 throws before _colCount changes.
    /// </summary>
    public GridExcelExport(GridGroupingControl GridContainer, string fileName, ConverterOptionsExt ConverterOptionsExt, int ColCount)
        : this(GridContainer, fileName, ConverterOptionsExt)
    {
        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
        if (ColCount > _gridGroupingControl.TableDescriptor.VisibleColumns.Count)
        {
            throw new ArgumentOutOfRangeException("Cannot set column count, since it is bigger than the original visible columns collection");
        }
        _colCount = ColCount;
    }
    #endregion

    #region Properties
    public GridGroupingControl GridGroupingControl
    {
        get { return _gridGroupingControl; }
    }
    /// <summary>
    /// Page layout data of the grid; IterateElements reads its VisiblePage top and bottom rows to
    /// limit a Visible export to the page on screen.
    /// </summary>
    public PageInfoCollection PageInfo
    {
        get { return _gridGroupingControl.pic; }
    }
    /// <summary>
    /// Autoformat name of the grid read through IAutoFormat; the style and border switches compare
    /// it with fixed names, and an empty string falls to their default branches.
    /// </summary>
    public string Autoformat
    {
        get
        {
            if (_gridGroupingControl != null)
                return ((IAutoFormat)_gridGroupingControl).AutoFormat;
            return string.Empty;
        }
    }

    /// <summary>
    /// An explicit assignment wins; otherwise the grid decides, so an autoformat of "Office 2007
    /// Blue" gives true and "None" gives false. Without a grid and without an assignment the result
    /// is false.
    /// </summary>
    public bool UseAutoformat
    {
        get
        {
            if (_useAutoformat == null && _gridGroupingControl != null)
                return ((IAutoFormat)_gridGroupingControl).AutoFormat != "None";
            return _useAutoformat != null ? (bool)_useAutoformat : false;
        }
        set { _useAutoformat = value; }
    }
    public ConverterOptionsExt ConverterOptionsExt
    {
        get { return _converterOptions; }
    }

    public int ColCount
    {
        get
        {
            return _colCount;
        }
    }

    public bool ExportNestedTable
    {
        get { return _exportNestedTable; }
        set { _exportNestedTable = value; }
    }
    
    /// <summary>
    /// Returns the stored value in both branches, including 0 when never set.
    /// </summary>
    public int StartIndex
    {
        get
        {
            if (_startIndex != 0)
                return _startIndex;
            return 0;
        }
        set { _startIndex = value; }
    }
    /// <summary>
    /// Besides choosing the sheet, a positive value keeps Export from closing the workbook it
    /// created, so a following Export call on this instance writes into the same workbook.
    /// </summary>
    public int SheetIndex
    {
        get { return _sheetIndex; }
        set { _sheetIndex = value; }
    }
    /// <summary>
    /// Custom range bounds passed to PartialExport; they are private because only the range
    /// constructor can set them.
    /// </summary>
    private int RangeStartIndex
    {
        get { return _rangeStartInx; }
    }

    private int RangeEndIndex
    {
        get { return _rangeEndInx; }
    }
    public ExcelVersion ExcelVersion
    {
        get { return _excelVersion; }
    }
    public string FileName
    {
        get { return _fileName; }
    }
    public SaveIn Type
    {
        get { return _type; }
    }
    /// <summary>
    /// CopyBorders draws borders only when this is true and UseAutoformat is also true, so borders
    /// never appear without an autoformat.
    /// </summary>
    public bool ExportBorderSytles
    {
        get { return _exportboderStyles; }
        set { _exportboderStyles = value; }
    }
    /// <summary>
    /// When false, both CopyStyles overloads return without touching the cell, leaving values
    /// unformatted except for the date number format.
    /// </summary>
    public bool IsApplySytles
    {
        get { return _isApplyStyles; }
        set { _isApplyStyles = value; }
    }
    /// <summary>
    /// Reset to false at the start of each Export call before being recomputed from the table's
    /// relations.
    /// </summary>
    protected bool IsNested
    {
        get { return _isNested; }
        set { _isNested = value; }
    }
    protected bool IsMultiRow
    {
        get { return _isMultiRow; }
        set { _isMultiRow = value; }
    }

    /// <summary>
    /// All writers read this property for every cell, so each cell access re-evaluates SheetIndex
    /// and may create worksheets.
    /// </summary>
    protected IWorksheet Sheet
    {
        get
        {
            // Whenever SheetIndex is above zero and the workbook has no more than SheetIndex
            // sheets, this getter appends sheets until it has more. A non-zero SheetIndex then
            // always resolves to the last sheet, not the sheet at that position. Zero resolves to
            // the first sheet.
            while (SheetIndex > 0 && _workbook.Worksheets.Count <= SheetIndex)
                _workbook.Worksheets.Create();
            if (_workbook == null)
                return null;
            if (SheetIndex != 0)
                return _workbook.Worksheets[_workbook.Worksheets.Count - 1];
            return _workbook.Worksheets[0];
        }
        set { Sheet = value; }
    }
    #endregion

    #region Export methods

    /// <summary>
    /// Runs one export: sets the nesting flags, ensures a workbook exists, writes every row, raises
    /// the completion event, saves, and closes the workbook only when this call created it and
    /// SheetIndex is not positive.
    /// </summary>
    public virtual void Export()
    {
        // The flags are reset first so a grid whose relations or rows per record changed since the
        // last call is not exported with stale merge widths.
        IsNested = false;
        IsMultiRow = false;

        if (GridGroupingControl.TableDescriptor.Relations.Count > 0)
            IsNested = true;
        if (GridGroupingControl.TableDescriptor.RowsPerRecord > 1)
            IsMultiRow = true;

        ExcelEngine excelEngine = null;
        // A new engine is created only when no workbook exists; it is kept in a local, so the
        // workbook survives in _workbook when it is not closed below and a later call reuses it.
        if (_workbook == null)
        {
            excelEngine = new ExcelEngine();
            // Disabling the not-saved exception lets the engine be disposed after SaveAs without
            // raising an error about unsaved state.
            excelEngine.ThrowNotSavedOnDestroy = false;
            excelEngine.Excel.DefaultVersion = ExcelVersion;
            _workbook = excelEngine.Excel.Workbooks.Create(1);
        }
        // All cells are written before the completion event, so handlers see the full content; the
        // event precedes SaveAs, so their changes are saved.
        GridExport();
        var e = new OnExportExcelEventArgs(_workbook);
        OnCompleteExcelExport(e);

        // The Server branch writes to FileName on disk; the other branch needs
        // HttpContext.Current, so it works only while an HTTP request is being handled.
        if (this.Type == SaveIn.Server)
            _workbook.SaveAs(FileName, ExcelSaveType.SaveAsXLS);
        else
            _workbook.SaveAs(FileName, ExcelSaveType.SaveAsXLS, HttpContext.Current.Response, ExcelDownloadType.PromptDialog);
        
        // When SheetIndex is positive the created workbook stays open in _workbook, so a following
        // Export on this instance adds to the same workbook instead of starting a new one.
        if (SheetIndex <= 0 && excelEngine != null)
        {
            _workbook.Close();
            excelEngine.Dispose();
        }
    }
    /// <summary>
    /// Always creates a fresh engine with the given version and replaces _workbook, so a workbook
    /// supplied to the constructor is not used; the new workbook is always closed and disposed
    /// after saving.
    /// </summary>
    public virtual void Export(ExcelVersion version)
    {
        IsNested = false;
        IsMultiRow = false;

        if (GridGroupingControl.TableDescriptor.Relations.Count > 0)
            IsNested = true;
        if (GridGroupingControl.TableDescriptor.RowsPerRecord > 1)
            IsMultiRow = true;

        ExcelEngine excelEngine = new ExcelEngine();
        excelEngine.ThrowNotSavedOnDestroy = false;
        excelEngine.Excel.DefaultVersion = version;
        _workbook = excelEngine.Excel.Workbooks.Create(1);
        GridExport();
        var e = new OnExportExcelEventArgs(_workbook);
        OnCompleteExcelExport(e);
        if (this.Type == SaveIn.Server)
            _workbook.SaveAs(FileName, ExcelSaveType.SaveAsXLS);
        else
            _workbook.SaveAs(FileName, ExcelSaveType.SaveAsXLS, HttpContext.Current.Response, ExcelDownloadType.PromptDialog);
        _workbook.Close();
        excelEngine.Dispose();
   
    }
    /// <summary>
    /// Starts the recursion at the grid's top-level group with the row counter at StartIndex and
    /// the column offset at 1, the first worksheet column in XlsIO's 1-based indexing.
    /// </summary>
    private void GridExport()
    {
        var tabCtrl = _gridGroupingControl.Table;
        ChildTable tab = _gridGroupingControl.Table.TopLevelGroup;
        int index = this.StartIndex;
        int groupIdx = 1;
        // index and groupIdx travel by reference through every Process method, so each written row
        // advances the one shared counter and nested tables shift their columns through groupIdx.
        IterateElements(tab, ref index, ref groupIdx);
        // Storing the final counter lets another export on the same instance start below these
        // rows.
        this.StartIndex = index;
    }

    /// <summary>
    /// Picks which elements of a child table to export, then feeds each chosen element to
    /// IterateItems; it is re-entered for every nested table, so the same range logic applies at
    /// every nesting level.
    /// </summary>
    private void IterateElements(ChildTable childTable, ref int index, ref int groupIdx)
    {
        IEnumerable pageelements;
        // Custom restricts the export to the caller's range at every level, because nested tables
        // come through this method as well.
        if (this.ConverterOptionsExt == ConverterOptionsExt.Custom)
            pageelements = PartialExport(childTable, RangeStartIndex, RangeEndIndex);
        else if (this.ConverterOptionsExt == ConverterOptionsExt.Visible && _gridGroupingControl.PageSize != 0 && !_gridGroupingControl.PageManager.EnableOnDemandPaging)
        {
            // With grouping the end is computed from the page size, not the visible bottom row.
            // For example TopRow 21, PageSize 10 and a visible filter bar give 21 - 1 + 10 + 1 =
            // 31; TopRow 0 gives max(0, 1) - 1 + 10 = 10 without the filter bar.
            if (_gridGroupingControl.TableDescriptor.GroupedColumns.Count > 0)
                pageelements = PartialExport(childTable, PageInfo.VisiblePage.TopRow, Math.Max(PageInfo.VisiblePage.TopRow, 1) - 1 + _gridGroupingControl.PageSize + (_gridGroupingControl.TopLevelGroupOptions.ShowFilterBar ? 1 : 0));
            else
                pageelements = PartialExport(childTable, PageInfo.VisiblePage.TopRow, PageInfo.VisiblePage.BottomRow);
        }
        else
            pageelements = childTable.Elements;
        // no stays 0, so every IterateItems call gets row 0, and the header handlers read their
        // cell style from grid row 1 (rowIdx + 1).
        int no = 0;
        var cdkey = new ArrayList();

        // With several rows per record, every element that is not Empty or Caption is skipped and
        // the one after it is exported. For the sequence Caption, A, B, C, D the exported elements
        // are Caption, B and D.
        if (_gridGroupingControl.TableDescriptor.RowsPerRecord > 1)
        {
            var childEnum = pageelements.GetEnumerator();
            Element f;
            while (childEnum.MoveNext())
            {
                var element = (Element)childEnum.Current;
                var childType = element.Kind.ToString();
                if (childType == "Empty" || childType == "Caption")
                    IterateItems((GridTable)((Element)childTable).ParentTable, element, no, ref index, ref groupIdx);
                else
                {
                    childEnum.MoveNext();
                    f = (Element)childEnum.Current;
                    IterateItems((GridTable)((Element)childTable).ParentTable, f, no, ref index, ref groupIdx);
                }
            }
        }
        else
        {
            // With one row per record every selected element goes to IterateItems in order.
            foreach (Element item in pageelements)
                IterateItems((GridTable)((Element)childTable).ParentTable, item, no, ref index, ref groupIdx);
        }
    }
    /// <summary>
    /// Dispatches one element to its handler by kind. Kinds not listed here, such as Empty or
    /// FilterBar, neither write nor advance the row counter, while the listed layout kinds advance
    /// it by one and leave that row unwritten.
    /// </summary>
    private void IterateItems(GridTable table, Element rowElem, int rowIdx, ref int index, ref int groupIdx)
    {
        switch (rowElem.Kind)
        {
            case DisplayElementKind.Caption:
                // Hidden captions with no grouped columns are never written, so the sheet starts
                // with the header rows.
                if (!_gridGroupingControl.TopLevelGroupOptions.ShowCaption && table.ParentTableDescriptor.GroupedColumns.Count==0)
                    return;
                // Hidden captions with grouping: only the first caption is dropped, and every
                // later caption is written because val stays true.
                if (!_gridGroupingControl.TopLevelGroupOptions.ShowCaption && !val)
                {
                    val = true;
                    return;
                }
                ProcessCaption((GridCaptionRow)rowElem, table, ref index, groupIdx);
                break;
            case DisplayElementKind.StackedHeader:
                ProcessStackedHeader(rowElem, table, rowIdx, ref index, groupIdx);
                break;
            case DisplayElementKind.ColumnHeader:
                ProcessColumnHeader(rowElem, table, rowIdx, ref index, groupIdx);
                break;
            case DisplayElementKind.Record:
                ProcessRecordRow(rowElem, (RecordRow)rowElem, table, ref index, ref groupIdx);
                break;
            case DisplayElementKind.Summary:
                ProcessSummaryRow((GridSummaryRow)rowElem, table, ref index, ref groupIdx);
                break;
            // A nested table row recurses with the same counter and column offset; the column
            // shift for children happens in ProcessRecordRow, not here.
            case DisplayElementKind.NestedTable:
                IterateElements(((GridNestedTable)rowElem).ChildTable, ref index, ref groupIdx);
                break;
            case DisplayElementKind.None:
            case DisplayElementKind.RecordPreview:
            case DisplayElementKind.GroupPreview:
            case DisplayElementKind.GroupHeaderSection:
            case DisplayElementKind.GroupFooterSection:
            case DisplayElementKind.InsideEmptyRow:
                index++;
                break;
        }
    }
    /// <summary>
    /// Builds the element list for a range export: optionally the group caption, then the first
    /// column or stacked header, then the elements between the adjusted start and end positions.
    /// The header elements counted during the first scan shift both bounds, so caller indexes count
    /// data rows, not header rows.
    /// </summary>
    public IEnumerable PartialExport(ChildTable cTable, int startIdx, int EndIdx)
    {
        int captionCount = 0;
        IEnumerator items = cTable.Elements.GetEnumerator();
        List<Element> list = new List<Element>();
        // The group's caption element is placed first whenever IsCaption() returns false for this
        // table.
        if (!cTable.IsCaption())
        {
            list.Add(cTable.DisplayElements[cTable.DisplayElements.IndexOf(((Group)cTable).Caption)]);

        }
        // Scans from the top until the first column header or stacked header, counting caption,
        // filter bar, stacked header and column header elements on the way; the header found is
        // added to the list and ends the scan.
        while (items.MoveNext())
        {
            Element element = (Element)items.Current;

            if (element.Kind == DisplayElementKind.Caption || element.Kind == DisplayElementKind.FilterBar || element.Kind == DisplayElementKind.StackedHeader || element.Kind == DisplayElementKind.ColumnHeader)
                captionCount++;
            if (element.Kind == DisplayElementKind.Record)
            {
                Record rec = Element.GetRecord(element);
                int recCount = rec.NestedTables[0].ChildTable.Elements.Count;
            }
            if (element.Kind == DisplayElementKind.ColumnHeader)
            {
                list.Add(element);
                break;
            }

            if (element.Kind == DisplayElementKind.StackedHeader)
            {
                list.Add(element);
                break;
            }
        }


        // Continues the same enumerator after the header. It adds the element count of the first
        // nested table of every expanded record to vNestedCount. That field is reset here, so
        // each call counts afresh.
        vNestedCount = 0;
        while (items.MoveNext())
        {

            Element element = (Element)items.Current;
            if (element.Kind == DisplayElementKind.Record)
            {
                Record rec = Element.GetRecord(element);
                if (rec.IsExpanded && rec.NestedTables.Count > 0)
                    vNestedCount += rec.NestedTables[0].ChildTable.Elements.Count;
            }

        }
        // Worked example: start 1, end 10, two header elements, no expanded records. Start becomes
        // 1 - 1 + 2 = 2 and end becomes 10 + 2 + 0 = 12, so elements 2 to 12 are taken. A start of
        // 0 is first raised to 1 and gives the same result.
        if (startIdx < 1)
            startIdx++;
        startIdx = (startIdx == 0) ? (startIdx + captionCount) : ((startIdx - 1) + captionCount);
        EndIdx = (EndIdx + captionCount) + vNestedCount;

        // The end bound is inclusive, so the loop takes EndIdx - startIdx + 1 elements plus any
        // added for empty rows.
        for (int i = startIdx; i <= EndIdx; i++)
        {
            Element obj = cTable.Elements[i];
            if (obj != null)
                list.Add(obj);

            // An empty element inside a group pushes the end out by one, so spacer rows between
            // groups do not use up a slot of the requested range.
            if (cTable.Elements[i].Kind == DisplayElementKind.Empty && obj.GroupLevel != 0)
                EndIdx += 1;
        }
        return list;
    }
    #endregion

    #region GridData
    /// <summary>
    /// Writes a group caption: one merged row spanning the table's data columns with caption
    /// styling and borders, placed after a spacer row when grouping is active and rows already
    /// exist.
    /// </summary>
    private void ProcessCaption(GridCaptionRow captionRow, GridTable table, ref int index, int groupIdx)
    {
        GridTableDescriptor tableDesc = captionRow.ParentTableDescriptor;
        // Advancing the counter before any row except the first leaves one unwritten row between
        // consecutive groups.
        if (tableDesc.GroupedColumns.Count > 0 && index > 0)
            index += 1;
        IGridGroupOptionsSource gcOptionsSource = captionRow.ParentGroup as IGridGroupOptionsSource;
        string captionText;
        // The caption template comes from the group's options when the group provides them;
        // otherwise a template with category and record count placeholders is used.
        if (gcOptionsSource != null)
            captionText = gcOptionsSource.GroupOptions.CaptionText;
        else
            captionText = "{CategoryCaption}: {Category} - {RecordCount} Items";
        int rowIdx = index;
        // Every Process method shifts its target row down by one when captions are shown, so all
        // written rows stay consistent relative to each other.
        if (tableDesc.TopLevelGroupOptions.ShowCaption)
            rowIdx = index + 1;
        int recordCount = GridEngine.GetGroupCaptionRecordCount(captionRow.ParentGroup);
        // Empty groups are skipped unless the caption lands on sheet row 1. For example with the
        // counter at 0 and captions shown, rowIdx is 1 and the caption is written even when the
        // group has no records.
        if (recordCount > 0 || rowIdx == 1)
        {
            ExportRecordRow(rowIdx, groupIdx, GridEngine.GetGroupCaptionDisplayText(captionRow.ParentGroup, captionText, this.GridGroupingControl.Engine));
            CopyStyles(captionRow.Appearance.GroupCaptionCell, CellStyleInfoType.CaptionRow, rowIdx, groupIdx);
            SetTableOptions(TableOptions.CaptionRowHeight, rowIdx, tableDesc.TableOptions.CaptionRowHeight);
            var tblMdl = captionRow.ParentTable.TableModel;
            // Data column count excludes indent columns. For example a table model with 6 columns
            // and 1 indent column gives 5, and the merge runs from groupIdx to column 4, or to 5
            // when the table is nested or multi-row.
            int colCount = tblMdl.ColCount - tblMdl.GetColumnIndentCount();
            if (colCount > 0)
                MergeCells(rowIdx, groupIdx, rowIdx, colCount - 1);
            if (IsNested || IsMultiRow)
                colCount += 1;
            // Each cell of the caption gets its own border; the loop starts at groupIdx, so
            // indented nested captions are not bordered on their left side.
            for (int colIdx = groupIdx; colIdx < colCount; colIdx++)
                CopyBorders(GridTableCellType.GroupCaptionCell, rowIdx, colIdx);
            // Handlers receive only the first cell of the merged caption row.
            var eventArgs = new ExcelExportEventArgs(Sheet[rowIdx, groupIdx], captionRow);
            OnFormatExcelCell(eventArgs);
        }
    }
    /// <summary>
    /// Writes one stacked header row: for each run of consecutive visible columns covered by the
    /// same stacked header, the header text goes into the first cell and the run is merged. Visible
    /// columns outside every stacked header get no cell.
    /// </summary>
    private void ProcessStackedHeader(Element recordElement, GridTable table, int rowIdx, ref int index,int groupIdx)
    {
        GridStackedHeaderRow stkHdrElem = (GridStackedHeaderRow)recordElement;
        GridTableDescriptor tableDesc =(GridTableDescriptor)recordElement.ParentTableDescriptor;
        bool skip =false;
        index += 1;
        SetTableOptions(TableOptions.ColumnHeaderRowHeight, index, table.TableOptions.ColumnHeaderRowHeight);
        GridStackedHeaderDescriptorCollection stackedHeaders = stkHdrElem.StackedHeaderRowDescriptor.Headers;
        GridColumnSetDescriptorCollection colSetDesc = tableDesc.ColumnSets;
        int rowCount = index;
        if (tableDesc.TopLevelGroupOptions.ShowCaption)
            rowCount = index + 1;
        // colIdx is the visible column position; the sheet column is colIdx + groupIdx, and the
        // cell style is read from grid row rowIdx + 1 and column colIdx + 1.
        for (int colIdx = 0; colIdx < tableDesc.VisibleColumns.Count; colIdx++)
        {
            GridVisibleColumnDescriptor colDesc = tableDesc.VisibleColumns[colIdx];
            GridTableCellStyleInfo cellStyle = table.GetTableCellStyle(rowIdx + 1, colIdx + 1);
            if (tableDesc.Columns.Contains(colDesc.Name) && !colSetDesc.Contains(colDesc.Name))
            {
                GridStackedHeaderDescriptor stackedHeader = null;
                // Takes the first stacked header whose visible columns contain this column; later
                // headers that also contain it are ignored.
                foreach (GridStackedHeaderDescriptor stackedColumn in stackedHeaders)
                {
                    if (stackedColumn.VisibleColumns.Find(colDesc.Name) != -1)
                    {
                        stackedHeader = stackedColumn;
                        break;
                    }
                }

                // skip is never set to true, so a header is written only when a stacked header was
                // found.
                if (skip || stackedHeader != null)
                {
                    // Worked example: visible columns A, B, C, D with a header covering B and C.
                    // At B (colIdx 1) the count is 1, cells 1 + groupIdx to 2 + groupIdx are
                    // merged, colIdx becomes 2, and the loop resumes at D.
                    int count = CheckNext(tableDesc.VisibleColumns, colIdx, stackedHeader);
                    string displyname = stackedHeader.HeaderText == null ? stackedHeader.GetName() : stackedHeader.HeaderText;
                    ExportRecordRow(rowCount, colIdx + groupIdx, displyname);
                    CopyStyles(cellStyle, rowCount, colIdx + groupIdx);
                    CopyBorders(GridTableCellType.StackedHeaderCell, rowCount, colIdx + groupIdx);
                    MergeCells(rowCount, colIdx + groupIdx, rowCount, colIdx + groupIdx + count);
                    colIdx = colIdx + count;
                    // colIdx has already moved to the last column of the run, so handlers receive
                    // the last cell of the merged span, not the one holding the text.
                    var eventArgs = new ExcelExportEventArgs(Sheet[rowCount, colIdx + groupIdx], recordElement);
                    OnFormatExcelCell(eventArgs);
                }


            }
        }
    }



    /// <summary>
    /// Counts how many columns directly after CurIndex belong to the same stacked header, recursing
    /// once per matching column. It returns 0 when the next column is missing or outside the
    /// header, so A, B, C all in one header gives 2 from A.
    /// </summary>
    private int CheckNext(GridVisibleColumnDescriptorCollection gvCC, int CurIndex, GridStackedHeaderDescriptor gsHD)
    {
        if (gvCC.Count > CurIndex + 1 && gsHD.VisibleColumns.Find(gvCC[CurIndex + 1].Name) != -1)
        {
            int num = 0;
            num = CheckNext(gvCC, CurIndex + 1, gsHD);
            return num + 1;
        }
        return 0;
    }

    /// <summary>
    /// Writes one column header row with each plain column's header text, or its name when the
    /// header text is null. Visible entries that are not columns are treated as column sets and
    /// laid out by ProcessColumnSets.
    /// </summary>
    private void ProcessColumnHeader(Element recordElement, GridTable table, int rowIdx, ref int index, int groupIdx)
    {
        GridColumnHeaderRow colHdrElem = (GridColumnHeaderRow)recordElement;
        GridTableDescriptor tableDesc = (GridTableDescriptor)recordElement.ParentTableDescriptor;
        index += 1;
        int rowCount = index;
        SetTableOptions(TableOptions.ColumnHeaderRowHeight, index, table.TableOptions.ColumnHeaderRowHeight);
        var colSetDesc = tableDesc.ColumnSets;
        if (tableDesc.TopLevelGroupOptions.ShowCaption)
            rowCount = index+1;
        // The column-set offset and its list of span positions restart for every header row, so
        // sets in one header row are not shifted by those of an earlier row.
        maxleft = 0;
        left.Clear();

        for (int colIdx = 0; colIdx < tableDesc.VisibleColumns.Count; colIdx++)
        {
            GridVisibleColumnDescriptor colDesc = tableDesc.VisibleColumns[colIdx];
            GridTableCellStyleInfo cellStyle = table.GetTableCellStyle(rowIdx + 1, colIdx + 1);

            if (tableDesc.Columns.Contains(colDesc.Name))
            {
                // A name present both as a column and as a column set gets no header cell.
                if (!colSetDesc.Contains(colDesc.Name))
                {
                    int colID = tableDesc.Columns.Find(colDesc.Name);
                    string displyname = tableDesc.Columns[colID].HeaderText == null ? colDesc.Name : tableDesc.Columns[colID].HeaderText;
                    ExportRecordRow(rowCount, colIdx + groupIdx, displyname);
                    CopyStyles(cellStyle, rowCount, colIdx + groupIdx);
                    CopyBorders(GridTableCellType.ColumnHeaderCell, rowCount, colIdx + groupIdx);
                    var eventArgs = new ExcelExportEventArgs(Sheet[rowCount, colIdx + groupIdx], recordElement);
                    OnFormatExcelCell(eventArgs);
                }
            }
            else
                ProcessColumnSets(cellStyle, tableDesc.Columns, tableDesc.ColumnSets.GetColumnSetDescriptor(colDesc.Name), ref index, ref colIdx);

        }
    }
    /// <summary>
    /// Writes one header cell per span of a column set, passing the span's grid range and its
    /// position in the set so the writer can compute merges and the running column offset.
    /// </summary>
    private void ProcessColumnSets(GridTableCellStyleInfo style, GridColumnDescriptorCollection columns, GridColumnSetDescriptor colSetDesc, ref int index, ref int colIdx)
    {
        for (int j = 0; j < colSetDesc.ColumnSpans.Count; j++)
        {
            var columnSpan = colSetDesc.ColumnSpans[j];
            var colHdrTxt = columns.GetColumnDescriptor(columnSpan.Name).HeaderText;
            ExportRecordRow(style, index, colIdx, columnSpan.Range, colHdrTxt, j);
        }
    }
    /// <summary>
    /// Writes one record: each plain visible column becomes one cell at groupIdx + column position,
    /// column sets are delegated, and then nested tables are exported below the record one column
    /// further right.
    /// </summary>
    private void ProcessRecordRow(Element rowElem, RecordRow recordElement, GridTable table, ref int index, ref int groupIdx)
    {
        GridTableDescriptor tableDesc = (GridTableDescriptor)recordElement.ParentTableDescriptor;
        FieldDescriptorCollection fields = recordElement.ParentTable.TableDescriptor.Fields;

        // The record row height is applied to the counter value before it is advanced.
        SetTableOptions(TableOptions.RecordRowHeight, index, table.TableOptions.RecordRowHeight);
        index += 1;
        int rowIdx = index;
        var colSetDesc = tableDesc.ColumnSets;
        if (tableDesc.TopLevelGroupOptions.ShowCaption)
            rowIdx = index + 1;
        GridTableCellStyleInfo rowRecStyle = null;
        for (int colIdx = 0; colIdx < tableDesc.VisibleColumns.Count; colIdx++)
        {
            int colDescIdx = groupIdx + colIdx;
            GridVisibleColumnDescriptor colDesc = tableDesc.VisibleColumns[colIdx];
            if (tableDesc.Columns.Contains(colDesc.Name))
            {
                // rowRecStyle keeps the style of the last plain column, and that style is handed
                // to ProcessColumnSets, which replaces it per span; it is null if the first
                // visible entry is a column set.
                rowRecStyle = table.GetTableCellStyle(Element.GetRecord(recordElement), colDesc);
                if (!colSetDesc.Contains(colDesc.Name))
                {
                    bool isDateField = false;
                    FieldDescriptor field = fields[colDesc.Name];
                    // The test compares the type name exactly, so only DateTime fields get the
                    // date format; a nullable DateTime has a different type name and is written
                    // without it.
                    if (field != null && field.FieldPropertyType.ToString() == "System.DateTime")
                        isDateField = true;
                    // The value comes from the record through its field descriptor, so it is the
                    // underlying data value, not the grid's formatted display text.
                    ExportRecordRow(rowIdx, colDescIdx, recordElement.ParentRecord.GetValue(field), isDateField);
                    CopyStyles(rowRecStyle, rowIdx, colDescIdx);
                    CopyBorders(GridTableCellType.RecordFieldCell, rowIdx, colDescIdx);
                    var eventArgs = new ExcelExportEventArgs(Sheet[rowIdx, colDescIdx], rowElem);
                    OnFormatExcelCell(eventArgs);
                }
            }
            else
                ProcessColumnSets(recordElement, table, rowRecStyle, tableDesc.ColumnSets.GetColumnSetDescriptor(colDesc.Name), ref index, ref colIdx);
        }


        Record rowRecord = Element.GetRecord(recordElement);
        int childTableCount = rowRecord.NestedTables.Count;
        // Visible exports nested tables only for expanded records; every other option exports all
        // nested tables of every record when nested export is on.
        if (ConverterOptionsExt == ConverterOptionsExt.Visible)
        {
            if (_exportNestedTable && rowRecord.IsExpanded)
            {
                for (int childTableIdx = 0; childTableIdx < childTableCount; childTableIdx++)
                {
                    // Each nested table starts after one unwritten row and one column further
                    // right. For example a top-level record at column 1 has children starting at
                    // column 2 and grandchildren at column 3; groupIdx is restored after each
                    // child.
                    index += 1;
                    groupIdx += 1;
                    IterateElements(rowRecord.NestedTables[childTableIdx].ChildTable, ref index, ref groupIdx);
                    groupIdx -= 1;
                }
            }
        }
        else if (_exportNestedTable)
        {
            for (int childTableIdx = 0; childTableIdx < childTableCount; childTableIdx++)
            {
                index += 1;
                groupIdx += 1;
                IterateElements(rowRecord.NestedTables[childTableIdx].ChildTable, ref index, ref groupIdx);
                groupIdx -=1;
            }
        }
    
    }
   /// <summary>
   /// Virtual hook with an empty body that derived exporters can override.
   /// </summary>
   protected virtual void GroupCells()
   {
       
   }
    /// <summary>
    /// Writes one data cell per span of a column set, looking up each span's field on the record's
    /// table and reading that field's style and value from the record.
    /// </summary>
    private void ProcessColumnSets(RecordRow recordElement, GridTable table, GridTableCellStyleInfo style, GridColumnSetDescriptor colSetDesc, ref int index, ref int colIdx)
    {
        for (int j = 0; j < colSetDesc.ColumnSpans.Count; j++)
        {
            var columnSpan = colSetDesc.ColumnSpans[j];
            var colDesc = recordElement.ParentTable.TableDescriptor.Fields[columnSpan.Name];
            style = table.GetTableCellStyle(Element.GetRecord(recordElement), colDesc);
            ExportRecordRow(style, index, colIdx, columnSpan.Range, recordElement.ParentRecord.GetValue(colDesc), j);
        }
    }
    /// <summary>
    /// Writes a summary row: the title at groupIdx, styled cells across the visible columns, and
    /// each summary's display text in the column that shows it.
    /// </summary>
    private void ProcessSummaryRow(GridSummaryRow summaryRowElem, GridTable table, ref int index, ref int groupIdx)
    {
        GridTableDescriptor tableDesc = summaryRowElem.ParentTableDescriptor;
        var summaryRowDesc = summaryRowElem.SummaryRowDescriptor;
        index += 1;
        int rowIdx = index;
        if (tableDesc.TopLevelGroupOptions.ShowCaption)
            rowIdx = index + 1;
        // The title uses the unshifted groupIdx column, while the loop below addresses sheet
        // columns colIdx + 1, which do not add groupIdx.
        ExportRecordRow(rowIdx, groupIdx, summaryRowDesc.Title);
        CopyStyles(summaryRowDesc.Appearance.SummaryTitleCell, CellStyleInfoType.SummaryRow, rowIdx, groupIdx);
        CopyBorders(GridTableCellType.SummaryTitleCell, rowIdx, groupIdx);
        SetTableOptions(TableOptions.RecordRowHeight, rowIdx, table.TableOptions.RecordRowHeight);
        int colOffset = 0;
        for (int groupIdx2 = 0; groupIdx2 < summaryRowDesc.SummaryColumns.Count; groupIdx2++)
        {
            GridSummaryColumnDescriptor summaryColumn = summaryRowDesc.SummaryColumns[groupIdx2];
            // Matched and unmatched cells end up with the same formatting, because CopyStyles
            // picks its branch from CellStyleInfoType alone and CopyBorders treats summary field
            // and summary empty cells alike.
            for (int colIdx = 0; colIdx < tableDesc.VisibleColumns.Count; colIdx++)
            {
                GridVisibleColumnDescriptor colDesc = tableDesc.VisibleColumns[colIdx];
                if (summaryColumn.DisplayColumn == colDesc.Name)
                {
                    // colOffset is the 1-based sheet column of the matching visible column. If a
                    // summary's display column is not visible, colOffset keeps its previous value;
                    // for the first summary it stays 0 and that summary is not written.
                    colOffset = colIdx + 1;
                    CopyStyles(table.Appearance.SummaryFieldCell, CellStyleInfoType.SummaryRow, rowIdx, colIdx + 1);
                    CopyBorders(GridTableCellType.SummaryFieldCell, rowIdx, colIdx + 1);
                }
                else
                {
                    CopyStyles(summaryRowDesc.Appearance.SummaryEmptyCell, CellStyleInfoType.SummaryRow, rowIdx, colIdx + 1);
                    CopyBorders(GridTableCellType.SummaryEmptyCell, rowIdx, colIdx + 1);
                }
            }
            if (colOffset == 0)
                continue;
            // The text comes from the summary column for this row's group, so a group footer shows
            // that group's value rather than the table total.
            ExportRecordRow(rowIdx, colOffset, summaryColumn.GetDisplayText(summaryRowElem.ParentGroup));
            var eventArgs = new ExcelExportEventArgs(Sheet[rowIdx, colOffset], summaryRowElem);
            OnFormatExcelCell(eventArgs);
        }
    }
    #endregion

    #region Common
    /// <summary>
    /// Writes one data value: date fields get a fixed date and time number format, strings go
    /// through Text, and any other value goes to Value2. A null value becomes an empty string, so
    /// the cell is cleared rather than left unchanged.
    /// </summary>
    protected override void ExportRecordRow(int rowIdx, int colIdx, object value, bool isDateField)
    {
        IRange range = Sheet[rowIdx, colIdx];
        if (isDateField)
            range.NumberFormat = "m/d/yyyy hh:mm:ss AM/PM";
        if (value is string)
        {
            string text = value.ToString();
            range.Text = (text != null) ? text : string.Empty;
        }
        else
            range.Value2 = (value != null) ? value : string.Empty;
    }
    /// <summary>
    /// Header and caption text is written as-is through Text, so a null value is passed straight to
    /// the range.
    /// </summary>
    protected override void ExportRecordRow(int rowIdx, int colIdx, string value)
    {
        IRange range = Sheet[rowIdx, colIdx];
        range.Text = value;
    }



    /// <summary>
    /// Places one record span of a column set and merges it over the span's grid range. Row and
    /// column are shifted by the instance fields j and rmaxleft, which carry state across spans,
    /// sets and records.
    /// </summary>
    protected override void ExportRecordRow(GridTableCellStyleInfo style, int rowIdx, int colIdx, GridRangeInfo gridRange, object value, int i)
    {
        // A set starting at visible column 0 moves to column 1, resets rmaxleft and increments j
        // unless rowIdx is 4; any other start column just moves one column right.
        if (colIdx == 0)
        {
            colIdx = 1;
            rmaxleft = 0;
            if (rowIdx != 4)
                j = j + 1;
        }
        else
            colIdx++;
        // Worked example: rowIdx 5, colIdx 0 and j 0 before the call. colIdx becomes 1, j becomes
        // 1, rowIdx becomes 6 here and 8 after the two rows added below.
        if (rowIdx > 4)
            rowIdx = rowIdx + j;

        // Lefts collect across spans; when the first span of a set arrives, the largest collected
        // Left is added to rmaxleft and the list is emptied, so later sets shift right past
        // earlier ones.
        rleft.Add(gridRange.Left);
        if (i == 0)
        {
            rleft.Sort();
            rmaxleft += Convert.ToInt32(rleft[rleft.Count - 1]);
            rleft.Clear();
        }
        rowIdx = rowIdx + 2;

        int startRowIdx, startColIdx, endRowIdx, endColIdx;
        // The first cell is at the range's top-left corner shifted by rmaxleft, and the merge
        // extends to the range's bottom-right corner with the same shift.
        startRowIdx = rowIdx + gridRange.Top;
        startColIdx = colIdx + gridRange.Left;
        startColIdx = startColIdx + rmaxleft;
        colIdx = colIdx + rmaxleft;
        IRange range = Sheet[startRowIdx, startColIdx];
        range.Value2 = value != null ? value : string.Empty;
        Sheet.Range[startRowIdx, startColIdx, rowIdx + gridRange.Bottom, colIdx + gridRange.Right].Merge();
        CopyStyles(style, startRowIdx, startColIdx);
    }



    /// <summary>
    /// Left positions of record spans collected since the last first span; read and cleared by the
    /// record variant of ExportRecordRow.
    /// </summary>
    private ArrayList rleft=new ArrayList();
    /// <summary>
    /// Left positions of header spans collected since the last first span; ProcessColumnHeader
    /// clears it at the start of each header row.
    /// </summary>
    private ArrayList left = new ArrayList(); 
    /// <summary>
    /// Running column shift for record spans; reset when a set begins at visible column 0.
    /// </summary>
    private int rmaxleft;
    /// <summary>
    /// Running row shift for record spans; it only grows and is never reset here, so it carries
    /// across records and Export calls.
    /// </summary>
    private int j;
    /// <summary>
    /// Running column shift for header spans, reset by ProcessColumnHeader for each header row.
    /// </summary>
    private int maxleft;
    protected override void ExportRecordRow( GridTableCellStyleInfo style, int rowIdx, int colIdx, GridRangeInfo gridRange, string value, int i)
    {
        // Header variant: maxleft is reset for each column header row, so the offset grows across
        // the column set headers of that row.
        left.Add((gridRange.Left));
        // Worked example: two sets whose spans have Lefts 0 and 1. Set one, span 0: list [0],
        // maxleft 0. Span 1 adds 1. Set two, span 0: list [1, 0] sorted to [0, 1], maxleft becomes
        // 1, so set two is drawn one column further right.
        if (i == 0)
        {
            left.Sort();
            maxleft += Convert.ToInt32(left[left.Count-1]);
      
            left.Clear();
        }
        // Moves one row down and one column right of the passed position; for example row 3,
        // column 2 with a range at top 0 and left 1 and maxleft 1 starts at row 4, column 5.
        rowIdx++;colIdx++;
        int startRowIdx, startColIdx, endRowIdx, endColIdx;
        startRowIdx = rowIdx + gridRange.Top;
        startColIdx = colIdx + gridRange.Left;
        startColIdx = startColIdx + maxleft;
        colIdx = colIdx + maxleft;


        IRange range = Sheet[startRowIdx, startColIdx];
        range.Text = value != null ? value : string.Empty;
        Sheet.Range[startRowIdx, startColIdx, rowIdx + gridRange.Bottom, colIdx + gridRange.Right].Merge();
        CopyStyles(style, startRowIdx, startColIdx);
    }
    /// <summary>
    /// Nested or multi-row tables merge one extra column on the right, matching the extra border
    /// column in ProcessCaption. For example merging columns 1 to 4 covers 1 to 5 in those tables.
    /// </summary>
    private void MergeCells(int rowIdx, int colIdx, int lastRowIdx, int lastColIdx)
    {
        if (IsNested || IsMultiRow)
            Sheet[rowIdx, colIdx, lastRowIdx, lastColIdx + 1].Merge();
        else
            Sheet[rowIdx, colIdx, lastRowIdx, lastColIdx].Merge();
    }

    /// <summary>
    /// Sets a row height in pixels for the three known options; any other option leaves the row
    /// unchanged.
    /// </summary>
    protected override void SetTableOptions(TableOptions tableOptions, int Idx, int value)
    {
        switch (tableOptions)
        {
            case TableOptions.ColumnHeaderRowHeight:
            case TableOptions.CaptionRowHeight:
                Sheet.SetRowHeightInPixels(Idx, value);
                break;
            case TableOptions.RecordRowHeight:
                Sheet.SetRowHeightInPixels(Idx, value);
                break;
        }
    }


    /// <summary>
    /// Formats one cell by grid cell type under the current autoformat: header, record and
    /// alternate record cells get a palette color, a color index and an 8 point Tahoma black font,
    /// with bold headers. Any other cell type is left unformatted, except stacked header cells
    /// under Vista.
    /// </summary>
    protected override void CopyStyles(GridTableCellStyleInfo style, int rowIdx, int colIdx)
    {
        IRange range = Sheet[rowIdx, colIdx];
        // Header cells use color index Custom3, and both record and alternate record cells use
        // Custom0, because foreColor and backColor hold the same value in this overload.
        ExcelKnownColors foreColor = ExcelKnownColors.Custom0;
        ExcelKnownColors backColor = ExcelKnownColors.Custom0;
        ExcelKnownColors autoColor = ExcelKnownColors.Custom3;
        if (IsApplySytles)
        {
            if (UseAutoformat)
            {
                switch (Autoformat)
                {
                    // Each named autoformat repeats the same three groups of cell types and
                    // differs only in the colors written into palette slots 11, 8 and 9.
                    case "Office 2003 Blue":
                        switch(((GridTableCellStyleInfo) style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                                _workbook.SetPaletteColor(11, Office2003Blue.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, Office2003Blue.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, Office2003Blue.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    case "Office 2003 Olive":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                                _workbook.SetPaletteColor(11, Office2003Olive.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, Office2003Olive.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, Office2003Olive.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;

                    case "Office 2003 Silver":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                                _workbook.SetPaletteColor(11, Office2003Olive.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, Office2003Silver.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, Office2003Silver.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    case "Office 2007 Blue":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                                _workbook.SetPaletteColor(11, Office2007Blue.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, Office2007Blue.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, Office2007Blue.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    case "Office 2007 Black":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                                _workbook.SetPaletteColor(11, Office2007Black.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, Office2007Black.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, Office2007Black.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    case "Office 2007 Silver":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                                _workbook.SetPaletteColor(11, Office2007Silver.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, Office2007Silver.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, Office2007Silver.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    case "Monochrome":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                                _workbook.SetPaletteColor(11, Monochrome.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, Monochrome.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, Monochrome.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    // Vista is the only autoformat that also formats stacked header cells like
                    // column headers.
                    case "Vista":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.StackedHeaderCell:
                                _workbook.SetPaletteColor(11, Vista.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, Vista.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, Vista.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    case "Orange":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                                _workbook.SetPaletteColor(11, Office2003Olive.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, Orange.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, Orange.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    case "Green":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                               
                                _workbook.SetPaletteColor(11, Green.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, Green.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, Green.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    case "Sandy Brown":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                                _workbook.SetPaletteColor(11, Office2003Olive.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, SandyBrown.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, SandyBrown.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    case "Dark Yellow Green":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                                _workbook.SetPaletteColor(11, DarkYellowGreen.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, DarkYellowGreen.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, DarkYellowGreen.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    case "Navy Blue":
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:

                                _workbook.SetPaletteColor(11, NavyBlue.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, NavyBlue.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, NavyBlue.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                    // Autoformat names not listed, including "None" when UseAutoformat was set to
                    // true explicitly, use the Office 2007 Blue colors.
                    default:
                        switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.EmptyCell:
                                _workbook.SetPaletteColor(11, Office2007Blue.ColumnHeaderCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = autoColor;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                _workbook.SetPaletteColor(8, Office2007Blue.RecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                _workbook.SetPaletteColor(9, Office2007Blue.AlternateRecordFieldCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                        }
                        break;
                }
            }
            else
            {
                // Without an autoformat the colors come from the None scheme, but fonts, bold
                // headers and color indexes are the same as with an autoformat.
                switch (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType)
                {
                    case GridTableCellType.TopLeftHeaderCell:
                    case GridTableCellType.EmptyCell:
                    case GridTableCellType.ColumnHeaderCell:
                        _workbook.SetPaletteColor(11, None.ColumnHeaderCell);
                        range.CellStyle.Font.Color = ExcelKnownColors.Black;
                        range.CellStyle.Font.FontName = "Tahoma";
                        range.CellStyle.Font.Size = 8;
                        range.CellStyle.Font.Bold = true;
                        range.CellStyle.ColorIndex = autoColor;
                        break;
                    case GridTableCellType.RecordFieldCell:
                        _workbook.SetPaletteColor(8, None.RecordFieldCell);
                        range.CellStyle.Font.Color = ExcelKnownColors.Black;
                        range.CellStyle.Font.FontName = "Tahoma";
                        range.CellStyle.Font.Size = 8;
                        range.CellStyle.ColorIndex = foreColor;
                        break;
                    case GridTableCellType.AlternateRecordFieldCell:
                        _workbook.SetPaletteColor(9, None.AlternateRecordFieldCell);
                        range.CellStyle.Font.Color = ExcelKnownColors.Black;
                        range.CellStyle.Font.FontName = "Tahoma";
                        range.CellStyle.Font.Size = 8;
                        range.CellStyle.ColorIndex = backColor;
                        break;
                   
                }
            }
        }
    }

    /// <summary>
    /// Formats caption and summary cells by CellStyleInfoType; the GridStyleInfo argument is not
    /// read. Captions write palette slot 8 and use Custom0 with a bold black font, summaries write
    /// slot 9 and use Custom1, and empty rows get a direct cell color with no palette change.
    /// </summary>
    protected override void CopyStyles(GridStyleInfo styleInfo, CellStyleInfoType style, int rowIdx, int colIdx)
    {
        IRange range = Sheet[rowIdx, colIdx];
        ExcelKnownColors foreColor = ExcelKnownColors.Custom0;
        ExcelKnownColors backColor = ExcelKnownColors.Custom1;
        if (IsApplySytles)
        {
            if (UseAutoformat)
            {
                switch (Autoformat)
                {
                    case "Office 2003 Blue":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Office2003Blue.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;

                                break;
                            // Some autoformats use a white summary font and others black; the font
                            // color is the only difference between those summary branches.
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Office2003Blue.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.White;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            // The empty-row branch sets the cell color directly instead of
                            // changing a palette slot, so it does not affect other cells.
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Office2003Blue.EmptyFieldCell;
                                break;
                        }
                        break;
                    case "Office 2003 Olive":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Office2003Olive.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Office2003Olive.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Office2003Olive.EmptyFieldCell;
                                break;
                        }
                        break;

                    case "Office 2003 Silver":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Office2003Silver.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Office2003Silver.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.White;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Office2003Silver.EmptyFieldCell;
                                break;
                        }
                        break;
                    case "Office 2007 Blue":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Office2007Blue.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Office2007Blue.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Office2007Blue.EmptyFieldCell;
                                break;
                        }
                        break;
                    case "Office 2007 Silver":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Office2007Silver.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;

                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Office2007Silver.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.White;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Office2007Silver.EmptyFieldCell;
                                break;
                        }
                        break;

                    case "Office 2007 Black":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Office2007Black.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Office2007Black.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Office2007Black.EmptyFieldCell;
                                break;
                        }
                        break;
                    case "Monochrome":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Monochrome.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;

                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Monochrome.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Monochrome.EmptyFieldCell;
                                break;
                        }
                        break;
                    case "Vista":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Vista.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Vista.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Vista.EmptyFieldCell;
                                break;
                        }
                        break;
                    case "Orange":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Orange.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Orange.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Orange.EmptyFieldCell;
                                break;
                        }
                        break;
                    case "Green":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Green.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Green.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Green.EmptyFieldCell;
                                break;
                        }
                        break;
                    case "Sandy Brown":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, SandyBrown.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, SandyBrown.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = SandyBrown.EmptyFieldCell;
                                break;
                        }
                        break;
                    case "Dark Yellow Green":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, DarkYellowGreen.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, DarkYellowGreen.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = DarkYellowGreen.EmptyFieldCell;
                                break;
                        }
                        break;
                    case "Navy Blue":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, NavyBlue.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, NavyBlue.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = NavyBlue.EmptyFieldCell;
                                break;
                        }
                        break;
                    // Reached only when UseAutoformat was set to true explicitly while the grid's
                    // autoformat is "None"; it uses the same colors as the default branch.
                    case "None":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Office2007Blue.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Office2007Blue.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.White;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Office2007Blue.EmptyFieldCell;
                                break;
                        }
                        break;
                    default:
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                _workbook.SetPaletteColor(8, Office2007Blue.GroupCaptionCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.Black;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = foreColor;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                _workbook.SetPaletteColor(9, Office2007Blue.SummaryRowCell);
                                range.CellStyle.Font.Color = ExcelKnownColors.White;
                                range.CellStyle.Font.FontName = "Tahoma";
                                range.CellStyle.Font.Size = 8;
                                range.CellStyle.Font.Bold = true;
                                range.CellStyle.ColorIndex = backColor;
                                break;
                            case CellStyleInfoType.EmptyRow:
                                range.CellStyle.Color = Office2007Blue.EmptyFieldCell;
                                break;
                        }
                        break;
                }
            }
            else
            {
                // Without an autoformat, summary cells are not made bold, unlike every autoformat
                // branch above.
                switch (style)
                {
                    case CellStyleInfoType.CaptionRow:
                        _workbook.SetPaletteColor(8, None.GroupCaptionCell);
                        range.CellStyle.Font.Color = ExcelKnownColors.Black;
                        range.CellStyle.Font.FontName = "Tahoma";
                        range.CellStyle.Font.Size = 8;
                        range.CellStyle.Font.Bold = true;
                        range.CellStyle.ColorIndex = foreColor;
                        break;
                    case CellStyleInfoType.SummaryRow:
                        _workbook.SetPaletteColor(9, None.SummaryRowCell);
                        range.CellStyle.Font.Color = ExcelKnownColors.Black;
                        range.CellStyle.Font.FontName = "Tahoma";
                        range.CellStyle.Font.Size = 8;
                        range.CellStyle.ColorIndex = backColor;
                        break;
                    case CellStyleInfoType.EmptyRow:
                        range.CellStyle.Color = None.EmptyFieldCell;
                        break;
                }
            }
        }
    }
    #endregion

 /// <summary>
 /// Draws a thin border around one cell, choosing the content color for data and summary cells and
 /// the main color for headers, captions and summary titles. Nothing is drawn when borders are off,
 /// no autoformat is in use, or the autoformat name has no case here.
 /// </summary>
 protected override void CopyBorders(GridTableCellType style, int rowIdx, int colIdx)
    {
        IRange range = Sheet[rowIdx, colIdx];

        if (ExportBorderSytles && UseAutoformat)
        {
            switch (Autoformat)
            {
                case "Office 2007 Blue":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2007Blue.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.StackedHeaderCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2007Blue.MainBorderColor);
                            break;
                    }
                    break;
                case "Dark Yellow Green":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, DarkYellowGreen.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.StackedHeaderCell:
                            range.BorderAround(ExcelLineStyle.Thin, DarkYellowGreen.MainBorderColor);
                            break;
                    }
                    break;
                case "Office 2007 Silver":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2007Silver.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.StackedHeaderCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2007Silver.MainBorderColor);
                            break;
                    }
                    break;
                case "Office 2007 Black":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2007Black.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.StackedHeaderCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2007Black.MainBorderColor);
                            break;
                    }
                    break;
                case "Vista":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, Vista.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.StackedHeaderCell:
                            range.BorderAround(ExcelLineStyle.Thin, Vista.MainBorderColor);
                            break;
                    }
                    break;
                case "Monochrome":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, Monochrome.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.StackedHeaderCell:
                            range.BorderAround(ExcelLineStyle.Thin, Monochrome.MainBorderColor);
                            break;
                    }
                    break;
                case "Office 2003 Blue":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2003Blue.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.StackedHeaderCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2003Blue.MainBorderColor);
                            break;
                    }
                    break;
                // Stacked header cells get no border under this autoformat, since
                // StackedHeaderCell is missing from its header group.
                case "Office 2003 Olive":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2003Olive.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2003Olive.MainBorderColor);
                            break;
                    }
                    break;
                case "Office 2003 Silver":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2003Silver.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.StackedHeaderCell:
                            range.BorderAround(ExcelLineStyle.Thin, Office2003Silver.MainBorderColor);
                            break;
                    }
                    break;
                case "Orange":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, Orange.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.StackedHeaderCell:
                            range.BorderAround(ExcelLineStyle.Thin, Orange.MainBorderColor);
                            break;
                    }
                    break;
                // Under Green, as under Office 2003 Olive, stacked header cells are left without a
                // border.
                case "Green":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, Green.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                            range.BorderAround(ExcelLineStyle.Thin, Green.MainBorderColor);
                            break;
                    }
                    break;
                case "Sandy Brown":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, SandyBrown.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.StackedHeaderCell:
                            range.BorderAround(ExcelLineStyle.Thin, SandyBrown.MainBorderColor);
                            break;
                    }
                    break;
                case "Navy Blue":
                    switch (style)
                    {
                        case GridTableCellType.RecordFieldCell:
                        case GridTableCellType.EmptyCell:
                        case GridTableCellType.GroupHeaderIndentCell:
                        case GridTableCellType.SummaryFieldCell:
                        case GridTableCellType.SummaryEmptyCell:
                            range.BorderAround(ExcelLineStyle.Thin, NavyBlue.ContentCellBorderColor);
                            break;
                        case GridTableCellType.ColumnHeaderCell:
                        case GridTableCellType.GroupCaptionCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.StackedHeaderCell:
                            range.BorderAround(ExcelLineStyle.Thin, NavyBlue.MainBorderColor);
                            break;
                    }
                    break;
            }
        }
    }
}
