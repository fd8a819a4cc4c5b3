/*
 * Writes a web GridGroupingControl into one Word table and places nested grids inside merged
 * cells. Export creates the document, sizes the table and hands the top-level group to
 * IterateElements. IterateElements chooses the elements to write and passes each one to
 * IterateItems, which dispatches it by element kind. Most Process methods advance a shared ref row
 * index as they fill rows. The fields curCapIndex, gCapCount and summaryCount let a summary land
 * in the caption row written before it. Afterwards Export may trim empty trailing rows, raises the
 * completion event and saves to a server path or to the HTTP response.
 */
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Grouping;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIO;
using System.Collections;
using System.Data;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using Syncfusion.Web.UI.WebControls;

/// <summary>
/// Overrides GridExportBase's hooks for writing cell text, merging, styling, borders and table
/// options, using DocIO calls. The document, section, table, current row and last text range of an
/// export live in fields. The Process methods and the style hooks act on whatever those fields
/// point at when they run, so the order of calls decides which row and text they touch.
/// </summary>
public class GridWordExport : GridExportBase
{
    /// <summary>
    /// Set to true once a caption has been skipped because the group options hide captions; after
    /// that, captions of either level are written instead of skipped. IterateItems and
    /// ProcessChildTable share this one flag, and nothing in this class sets it back to false.
    /// </summary>
    bool val;
    #region Members
    /// <summary>
    /// Grid being exported; every traversal, style lookup and option check reads from it.
    /// </summary>
    private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl _gridGroupingControl;
    /// <summary>
    /// Default output name kept when the grid-only constructor is used; it is either a server path
    /// or the download name sent with the response.
    /// </summary>
    private string _fileName = "WordDoc.docx";
    /// <summary>
    /// Column count passed to ResetCells for the outer table; it also sizes the merged cell and the
    /// column width of nested grids. The ColCount constructor can lower it, but Export sets it back
    /// to the full visible column count before any row is written.
    /// </summary>
    private int _colCount;
    /// <summary>
    /// Compared against All, Visible and Custom to pick which elements are exported and how many
    /// table rows are reserved for them.
    /// </summary>
    private ConverterOptionsExt _converterOptions;
    /// <summary>
    /// First position of the Custom range as the caller counts it; PartialExport shifts it past the
    /// leading caption and header rows before using it.
    /// </summary>
    private int _rangeStartInx;
    /// <summary>
    /// End of the Custom range; PartialExport adds the header count and the nested row count to it
    /// and uses the result as an exclusive bound.
    /// </summary>
    private int _rangeEndInx;
    /// <summary>
    /// Requested save format; the Format getter reports Rtf as Doc, and Export sets Docx just
    /// before saving.
    /// </summary>
    private FormatType _format;
    /// <summary>
    /// Held as object so that null can mean not set; while it is null, the UseAutoformat getter
    /// follows the grid's own AutoFormat name.
    /// </summary>
    private object _useAutoformat = null;
    /// <summary>
    /// Backing store for CCount, the column count worked out by GetColCount; ProcessGroupCaption
    /// merges nested caption rows only while it is above zero.
    /// </summary>
    private int _colCnt;
    /// <summary>
    /// Set to true by GetColCount when the grid's first relation is not Complex.
    /// </summary>
    private bool _isNested;
    /// <summary>
    /// Backing value of WordVersion; it is public, so it can also be set directly, and it starts at
    /// Word2010.
    /// </summary>
    public DocumentVersion _wordVersion = DocumentVersion.Word2010;
    private bool _isMultiRow;
    /// <summary>
    /// When false, ProcessRecordRow adds no child grid for a record's nested tables.
    /// </summary>
    private bool _exportNestedTable = true;
    bool _showHeader = false;
    bool _showFooter = false;
    /// <summary>
    /// Element count of the expanded nested tables in the table PartialExport is slicing; it is
    /// added to the range end so that nested rows do not shorten the slice.
    /// </summary>
    int vNestedCount = 0;
    /// <summary>
    /// Heights start at 0; the ShowHeader and ShowFooter setters write 50 or 0 into them.
    /// </summary>
    int headerHeight = 0;
    int footerHeight = 0;
    /// <summary>
    /// Gates only the border color in CopyBorders; the border width is set to 1 before this flag is
    /// checked.
    /// </summary>
    bool _exportboderStyles = true;
    /// <summary>
    /// When false, both CopyStyles overloads leave the cell and its text as they are.
    /// </summary>
    bool _isApplyStyles = true;
    /// <summary>
    /// indent and colCnt are parallel lists filled by ColumnCount, one entry per nesting depth,
    /// holding the depth and that level's column count. AddColCount appends their sums to ccnt.
    /// </summary>
    ArrayList indent = new ArrayList();
    ArrayList colCnt = new ArrayList();
    ArrayList ccnt = new ArrayList();
    /// <summary>
    /// Server saves to FileName on disk; any other value sends the document through the current
    /// HTTP response as an attachment.
    /// </summary>
    private SaveIn _type;
    /// <summary>
    /// Document objects of the export in progress; GenerateWordDoc replaces them at the start of
    /// each Export.
    /// </summary>
    private Syncfusion.DocIO.DLS.WordDocument wordDocument;
    private IWSection wordSection;
    private IWTable wordTable;
    /// <summary>
    /// Text appended most recently by an ExportRecordRow overload or a summary write; CopyStyles
    /// sets fonts on this range, not on the cell it is given. It is replaced only when text is
    /// actually appended, so a CopyStyles call has to follow the write of the cell it formats.
    /// </summary>
    private IWTextRange textRange;
    /// <summary>
    /// Row last addressed by an ExportRecordRow overload or ProcessSummaryRow.
    /// </summary>
    private WTableRow wordRow;
    #endregion

    #region Ctors
    /// <summary>
    /// Export GroupingGrid to Word
    /// </summary>
    /// <param name="GridContainer">GroupingGrid we should export</param>
    public GridWordExport(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl GridContainer)
    {
        _gridGroupingControl = GridContainer;

        // Starts as the full visible column count; every other constructor chains here first, so
        // this value is in place before their own assignments run.
        this._colCount = this._gridGroupingControl.TableDescriptor.VisibleColumns.Count;
    }
    public GridWordExport(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl GridContainer, string fileName, 
 ConverterOptionsExt ConverterOptionsExt)
        : this(GridContainer)
    {

        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
       
    }

    /// <summary>
    /// This is the only constructor that sets the save target; it stores no converter options, so
    /// _converterOptions keeps its default value.
    /// </summary>
    public GridWordExport(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl GridContainer, string fileName,SaveIn savetype)
       : this(GridContainer)
    {
        _fileName = fileName;
        _type = savetype;

    }


    public GridWordExport(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl GridContainer, string fileName,
ConverterOptionsExt ConverterOptionsExt, bool showHeader, bool showFooter)
        : this(GridContainer)
    {

        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
        // Assigned through the properties rather than the fields, so the setters also give the
        // header and footer a height.
        ShowHeader = showHeader; ShowFooter = showFooter;
    }

    /// <summary>
    /// Export GroupingGrid to Word
    /// </summary>
    /// <param name="GridContainer">GroupingGrid we should export</param>
    public GridWordExport(
        Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl GridContainer,
        string fileName, ConverterOptionsExt ConverterOptionsExt, int rangeStartIndex,
        int rangeEndIndex)
        : this(GridContainer)
    {

        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
        // The range values are read only when ConverterOptionsExt is Custom, through
        // PartialExport.
        _rangeStartInx = rangeStartIndex;
        _rangeEndInx = rangeEndIndex;
    }


    public GridWordExport(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl GridContainer,
       string fileName, ConverterOptionsExt ConverterOptionsExt, FormatType _formatType)
        : this(GridContainer)
    {

        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
        // Stored as given; the Format getter and Export decide which format is actually saved.
        _format = _formatType;
    }

    public GridWordExport(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl GridContainer,
       string fileName, ConverterOptionsExt ConverterOptionsExt, int ColCount)
        : this(GridContainer, fileName, ConverterOptionsExt)
    {
        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
        // Rejects a count larger than the visible column collection; a smaller count is stored,
        // but Export later resets _colCount to the full visible count.
        if (ColCount > _gridGroupingControl.TableDescriptor.VisibleColumns.Count)
            throw new ArgumentOutOfRangeException("Cannot set column count, since it is bigger than the original visible columns collection");
        _colCount = ColCount;
    }
    #endregion

    #region Summary
    /// <summary>
    /// Get Gridgroupingcontrol
    /// </summary>
        public Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl GridGroupingControl 
    {
        get { return this._gridGroupingControl; }
    }
    /// <summary>
    /// Get PageInfo
    /// </summary>
    public PageInfoCollection PageInfo 
    {
        // Paging state of the grid; VisibleContent reads VisiblePage.TopRow and BottomRow from it
        // to pick the rows of the current page.
        get { return this._gridGroupingControl.pic; }
    }

    /// <summary>
    /// Get Filename
    /// </summary>
    public string FileName
    {
        get { return this._fileName; }
    }
    /// <summary>
    /// Get Colcount
    /// </summary>
    public int ColCount
    {
        get { return this._colCount; }
    }
    /// <summary>
    /// Get ConverterOptionsExt
    /// </summary>
    public ConverterOptionsExt ConverterOptionsExt
    {
        get { return this._converterOptions; }
    }
    /// <summary>
    /// Get RangeStartIndex
    /// </summary>
    private int RangeStartIndex
    {
        get { return this._rangeStartInx; }
    }
    /// <summary>
    /// Get RangeEndIndex
    /// </summary>
    private int RangeEndIndex
    {
        get { return this._rangeEndInx; }
    }

    /// <summary>
    /// Get, Set FormatType
    /// </summary>
    public FormatType Format 
    {
        get
        {
            // Rtf is reported as Doc; every other format is returned unchanged.
            if (_format == FormatType.Rtf)
                return FormatType.Doc;
            else
                return _format;
        }
        set { _format = value; }
    }

    /// <summary>
    /// Get Autoformat
    /// </summary>
    public string Autoformat
    {
        get
        {
            // Reads the name through IAutoFormat; CopyStyles and CopyBorders switch on this
            // string, and a name matching no case changes nothing there.
            if (_gridGroupingControl != null)
                return ((Syncfusion.Web.UI.WebControls.Shared.Common.IAutoFormat)_gridGroupingControl).AutoFormat;
            else
                return string.Empty;
        }
    }
    /// <summary>
    /// Get, Set UseAutoformat
    /// </summary>
    public bool UseAutoformat
    {
        get
        {
            // With nothing set explicitly, autoformat is on unless the grid's AutoFormat is the
            // string None; with no grid and nothing set, it is off.
            if (this._useAutoformat == null && this._gridGroupingControl != null )
            {
                return ((Syncfusion.Web.UI.WebControls.Shared.Common.IAutoFormat)_gridGroupingControl).AutoFormat != "None";
            }
            else
                return this._useAutoformat != null&& (bool)_useAutoformat;
        }
        // Storing any value, true or false, stops the getter from following the grid's AutoFormat.
        set { this._useAutoformat = value; }
    }
    /// <summary>
    /// Get, Set ExportNestedTable
    /// </summary>
    public bool ExportNestedTable
    {
        get { return _exportNestedTable; }
        set { _exportNestedTable = value; }
    }

    /// <summary>
    /// Overwritten by GetColCount at the start of each Export, so a value set before Export does
    /// not survive it.
    /// </summary>
    public int CCount
    {
        get { return this._colCnt; }
        set { this._colCnt = value; }
    }

    /// <summary>
    /// Written by GetColCount when the first relation is not Complex.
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
    /// Get, Set ExportBorderSytles
    /// </summary>
        public bool ExportBorderSytles
    {
        get { return _exportboderStyles; }
        set { _exportboderStyles = value; }
    }

    /// <summary>
    /// Get or Set IsApplySytles
    /// </summary>
    public bool IsApplySytles
    {
        get { return _isApplyStyles; }
        set { _isApplyStyles = value; }
    }
    /// <summary>
    /// Gets or sets value indicates whether to show the Header in the document
    /// </summary>
    public bool ShowHeader
    {
        get { return _showHeader; }
        set
        {
            _showHeader = value;
            // Turning the header on while its height is 0 gives it a height of 50, and turning it
            // off sets the height to 0.
            if (_showHeader == true && headerHeight == 0) { headerHeight = 50; } else { headerHeight = 0; }
        }
    }
    /// <summary>
    /// Gets or sets value indicates whether to show the Footer in the document
    /// </summary>
    public bool ShowFooter
    {
        get { return _showFooter; }
        set
        {
            _showFooter = value;
            if (_showFooter == true && footerHeight == 0) { footerHeight = 50; } else { footerHeight = 0; }
        }
    }
    /// <summary>
    /// Gets or sets value indicates the Header Height in the document
    /// </summary>
    public int HeaderHeight
    {
        // Can be set directly, but a later ShowHeader assignment overwrites it with 50 or 0.
        get { return headerHeight; }
        set { headerHeight = value; }
    }

    /// <summary>
    /// Gets or sets value indicates the Footer Height in the document
    /// </summary>
    public int FooterHeight
    {
        get { return footerHeight; }
        set { footerHeight = value; }
    }

    /// <summary>
    /// Gets value indicate save type.
    /// </summary>
    public SaveIn Type
    {
        get
        {
            return _type;
        }
    }
    #endregion

    #region WordVersion
    /// <summary>
    /// Get, Set WordVersion
    /// </summary>
    public virtual DocumentVersion WordVersion
    {
        get { return this._wordVersion; }
        set { this._wordVersion = value; }
    }
    #endregion

    #region Events
    public event DrawDocHeaderFooterEventHandler DrawHeader;
    /// <summary>
    /// Raised once per export from DrawHeaderFooter with the first section's header, so handlers
    /// can fill it; with no handler attached, the header stays empty.
    /// </summary>
    protected virtual void OnDrawHeader(DocHeaderFooterEventArgs e)
    {
        if (DrawHeader != null)
        {
            DrawHeader(this, e);
        }
    }
    public event DrawDocHeaderFooterEventHandler DrawFooter;
    /// <summary>
    /// Same as OnDrawHeader, but with the first section's footer.
    /// </summary>
    protected virtual void OnDrawFooter(DocHeaderFooterEventArgs e)
    {
        if (DrawFooter != null)
        {
            DrawFooter(this, e);
        }
    }
    /// <summary>
    /// Reads Sections[0], so it must run after GenerateWordDoc has added the section; top and
    /// bottom come from ShowHeader and ShowFooter.
    /// </summary>
    protected void DrawHeaderFooter(Syncfusion.DocIO.DLS.WordDocument wordDocument, bool top, bool bottom)
    {
        if (top)
        {
            var headerFooter = wordDocument.Sections[0].HeadersFooters;

            OnDrawHeader(new DocHeaderFooterEventArgs(headerFooter.Header));
        }
        if (bottom)
        {
            var headerFooter = wordDocument.Sections[0].HeadersFooters;
            OnDrawFooter(new DocHeaderFooterEventArgs(headerFooter.Footer));
        }
    }

    #endregion

    #region CellFormating
    /// <summary>
    /// Fires when a grid cell is exported to Word
    /// </summary>
    public event ExportGridCellHandler WordCellFormatHandler;    
    
    /// <summary>
    /// Raised right after a cell's text, style and borders are written, with that cell and its grid
    /// element, so a handler's formatting is applied last.
    /// </summary>
    protected virtual void OnFormatWordCell(ExportingToWordEventArgs e)
    {
        if (WordCellFormatHandler != null)
        {
            WordCellFormatHandler(this, e);
        }
    }
    #endregion

    public event OnExportWordCompleteHandler OnExportWordHandler;    
    
    /// <summary>
    /// Raised after the walk and before Save, with the finished document, so changes made by a
    /// handler end up in the saved file.
    /// </summary>
    protected virtual void OnCompleteWordExport(OnExportWordEventArgs e)
    {
        if (OnExportWordHandler != null)
        {
            OnExportWordHandler(this, e);
        }
    }

    #region Word Specific Code

    /// <summary>
    /// Creates a fresh document with one section holding one empty table; the Process methods and
    /// the style hooks later reach them through the fields.
    /// </summary>
    private void GenerateWordDoc()
    {
        wordDocument = new Syncfusion.DocIO.DLS.WordDocument();
        wordSection = wordDocument.AddSection() as IWSection;
        // Sets the page width to 1000 points and keeps the current height, giving wide tables more
        // horizontal room.
        wordSection.PageSetup.PageSize = new SizeF(1000, wordSection.PageSetup.PageSize.Height);
        // Added with no cells; ResetCells in Export and IterateElements gives it rows and columns
        // later.
        wordTable = wordSection.Body.AddTable() as IWTable;
        // The header and footer events fire here, before any table row is written.
        this.DrawHeaderFooter(wordDocument, this.ShowHeader, this.ShowFooter);
    }

    /// <summary>
    /// Column count found last by ColumnCount; each nesting level overwrites it before the value is
    /// also added to colCnt.
    /// </summary>
    int colCount;
    /// <summary>
    /// Export the GridGroupingControl client to Word object model;
    /// </summary>
    public virtual void Export()
    {
        // Steps run in a fixed order: build the document, compute CCount, size the table, walk the
        // elements, optionally trim, raise the completion event, save.
        this.GenerateWordDoc();
        GridTable gridtable = _gridGroupingControl.Table;
        var rootGroup = _gridGroupingControl.Table.TopLevelGroup;
        int index = 0;
        int groupIdx = 0;

        // Must run before the walk, because ProcessGroupCaption reads the CCount it sets.
        GetColCount();
        _colCount = gridtable.TableDescriptor.VisibleColumns.Count;
        // A first sizing by display element count; IterateElements calls ResetCells again before
        // writing, so the row count set there is the one that holds.
        wordTable.ResetCells(gridtable.DisplayElements.Count, gridtable.TableDescriptor.VisibleColumns.Count);

        // Starts at row 0 and column offset 0; both values travel by ref so that nested calls
        // continue where the caller stopped.
        IterateElements(rootGroup, ref index, ref groupIdx);

        // Only in All mode, the rows reserved by ResetCells that nothing filled are dropped from
        // the end of the table.
        if (ConverterOptionsExt == ConverterOptionsExt.All)
        {
            int lastrow = wordTable.Rows.IndexOf((WTableRow)wordTable.Rows.LastItem);
            int count = 0;
            #region  Removing extra rows at the end
            int j = 0;
            // Walks upward from the last row and counts rows whose cells all have no child
            // entities, stopping at the first row with any content. Example: with rows 0 to 9,
            // where rows 8 and 9 are empty and row 7 has text, the count reaches 2 and the loop
            // stops at row 7. Row 0 is never examined, so at least one row always remains.
            for (int i = lastrow; i > 0; i--)
            {
                int eCount = 0;
                for (int l = 0; l < wordTable.Rows[i].Cells.Count; l++)
                {
                    if (wordTable.Rows[i].Cells[l].ChildEntities.Count == 0)
                        eCount++;
                    if (eCount == wordTable.Rows[i].Cells.Count)
                        count++;
                    if (wordTable.Rows[i].Cells[l].ChildEntities.Count > 0)
                    {
                        j++;
                        break;
                    }
                }
                if (j > 0)
                    break;
            }
            // Removes count rows from the bottom, moving lastrow up one after each removal; in the
            // example, rows 9 and then 8 are removed.
            for (int i = 0; i < count; i++)
            {
                wordTable.Rows.RemoveAt(lastrow);
                lastrow--;
            }
            #endregion

        }

        // Handlers get the finished document before it is saved, so their edits are part of the
        // output.
        OnExportWordEventArgs e2 = new OnExportWordEventArgs(wordDocument);
        this.OnCompleteWordExport(e2);

        // Overrides any format set earlier, so the file is always written as Docx.
        this.Format = FormatType.Docx;
        // A server save writes to FileName as a path; otherwise the document goes into the current
        // HTTP response as an attachment named FileName, which requires a live HttpContext.
        if (Type == SaveIn.Server)
            this.wordDocument.Save(FileName, Format);
        else
            this.wordDocument.Save(FileName, Format, HttpContext.Current.Response, HttpContentDisposition.Attachment);
    }

    /// <summary>
    /// Sets CCount to the grid's total column count first, then replaces it either with the widest
    /// nesting depth plus column count for related tables, or with the matrix width for multi-row
    /// records.
    /// </summary>
    private void GetColCount()
    {
        int recordCount = _gridGroupingControl.Table.Records.Count;
        int grpColCount = _gridGroupingControl.TableDescriptor.GroupedColumns.Count;
        int relcount = _gridGroupingControl.TableDescriptor.Relations.Count;
        // Default used when there are no relations and each record takes one row.
        CCount = _gridGroupingControl.TableDescriptor.Columns.Count;
        GridTable table = _gridGroupingControl.Table;
        if (table.RelatedTables.Count > 0)
        {
            int colcount = table.RelatedTables[0].TableDescriptor.GroupedColumns.Count;

        }
        if (relcount > 0)
        {
            RelationDescriptor desc = this._gridGroupingControl.Table.TableDescriptor.Relations[0];
            // Only relations that are not Complex are treated as nested; a Complex first relation
            // leaves CCount at the total column count.
            if (desc.RelationKind != RelationKind.Complex)
            {
                IsNested = true;
                if (grpColCount > 0)
                {
                    // ColumnCount fills indent and colCnt level by level, and AddColCount returns
                    // the largest depth plus columns among them.
                    ColumnCount(table);
                    int count = AddColCount();
                    CCount = count;
                }
                else
                {
                    ColumnCount(table);
                    int count = AddColCount();
                    CCount = count;
                }
            }


        }
        else
        {
            // For records laid out on several rows, the width is the second dimension of
            // RecordRowColumns. Example: a [2,4] matrix has an upper bound of 3 there, so CCount
            // becomes 4.
            if (this._gridGroupingControl.TableDescriptor.RowsPerRecord > 1)
            {
                GridColumnDescriptor[,] matrixCols = this._gridGroupingControl.TableDescriptor.RecordRowColumns;
                this.CCount = matrixCols.GetUpperBound(1) + 1;
            }
        }

    }

    /// <summary>
    /// groupIndent holds the nesting depth reached by ColumnCount; addval keeps the last sum made
    /// by AddColCount.
    /// </summary>
    int groupIndent=0,addval=0;
    /// <summary>
    /// Follows the first record's first nested table down level by level and records the depth and
    /// the column count at each level. It reads Records[0] and NestedTables[0] without checks, so
    /// the table must have at least one record that has a nested table.
    /// </summary>
    protected void ColumnCount(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTable gd)
    {
        int nRecordCount = gd.Records.Count;

        Syncfusion.Grouping.NestedTable nTable = gd.Records[0].NestedTables[0];
        Syncfusion.Grouping.ChildTable cTable = nTable.ChildTable;

        // Depth starts at 1 for the first nested level and grows by one with each recursive call.
        groupIndent = groupIndent +1;
        indent.Add(groupIndent);
        // Column count is read from the child table's ParentTable descriptor and added to colCnt,
        // in step with the indent entry just added.
        colCount = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridChildTable)cTable).ParentTable.ParentTableDescriptor.Columns.Count;
        colCnt.Add(colCount);

        // Descends only when the child has records and its first record has nested tables of its
        // own.
        if (((Syncfusion.Grouping.Group)cTable).Records.Count > 0)
        {
            if (((Syncfusion.Grouping.Group)cTable).Records[0].NestedTables.Count > 0)
            {
                ColumnCount(cTable);
            }
        }
    }
    /// <summary>
    /// Same step as the GridTable overload but for a ChildTable, used for every level below the
    /// first.
    /// </summary>
    protected void ColumnCount(Syncfusion.Grouping.ChildTable gd)
    {
        int nRecordCount = gd.Records.Count;

        Syncfusion.Grouping.NestedTable nTable = gd.Records[0].NestedTables[0];
        Syncfusion.Grouping.ChildTable cTable = nTable.ChildTable;

        groupIndent++;
        indent.Add(groupIndent);
        colCount = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridChildTable)cTable).ParentTable.ParentTableDescriptor.Columns.Count;
        colCnt.Add(colCount);

        // Like the overload above, recursion stops when the child has no records.
        if (((Syncfusion.Grouping.Group)cTable).Records.Count > 0 && ((Syncfusion.Grouping.Group)cTable).Records[0].NestedTables.Count > 0)
        {

                ColumnCount(cTable);

        }
    }
    /// <summary>
    /// Adds each depth to its level's column count, sorts the sums and returns the largest.
    /// Example: indent [1,2] with colCnt [5,3] gives sums 6 and 5, sorted to [5,6], so the result
    /// is 6. ccnt is not cleared here, and it needs at least one entry, which ColumnCount provides.
    /// </summary>
    protected int AddColCount()
    {
        for (int i = 0; i < indent.Count; i++)
        {
             addval = Convert.ToInt32(indent[i]) + Convert.ToInt32(colCnt[i]);
            ccnt.Add(addval);

        }
        ccnt.Sort();
        return Convert.ToInt32(ccnt[ccnt.Count - 1]);
    }
    #region rendering
    /// <summary>
    /// Picks the elements for the current mode, resets the table to the rows they need, then feeds
    /// each element to IterateItems. index and groupIdx pass through by ref, so rows written in
    /// nested calls advance the caller's position.
    /// </summary>
    private void IterateElements(Syncfusion.Grouping.ChildTable childTable, ref int index, ref int groupIdx)
    {
        IEnumerable elements;
        // Custom mode slices the display elements. Rows of expanded nested tables are written
        // inside child grids, so vRowCount's count of them is taken off the outer table's rows.
        if (ConverterOptionsExt == ConverterOptionsExt.Custom)
        {

            elements = PartialExport(childTable, RangeStartIndex, RangeEndIndex);
            wordTable.ResetCells(((IList)elements).Count - vRowCount(childTable), _colCount);

        }
        else if ((ConverterOptionsExt == ConverterOptionsExt.Visible) && (this._gridGroupingControl.PageSize != 0))
        {
             elements = VisibleContent(childTable);
             int count = ((IList)elements).Count;
            wordTable.ResetCells(count - vRowCount(childTable), _colCount);

        }
        else
        {
           elements = childTable.Elements;
            if (((Syncfusion.Grouping.Group)childTable).Groups.Count > 0)
            {
                // With groups present, the group count plus one is taken off the element count.
                // Example: 10 elements and 2 groups reserve 7 rows.
                wordTable.ResetCells(((IList)elements).Count - (((Syncfusion.Grouping.Group)childTable).Groups.Count + 1), _colCount);

            }
            else
            {
                wordTable.ResetCells(((IList)elements).Count, _colCount);
            }
        }
        IEnumerator enumerator = elements.GetEnumerator();
        int rowIdx = 0;
        int count1 = childTable.DisplayElements.Count;
        // When a record spans several grid rows, each element other than Empty or Caption is
        // paired with the element after it, and only that second element is exported.
        if (this._gridGroupingControl.TableDescriptor.RowsPerRecord > 1)
        {
            while (enumerator.MoveNext())
            {
                Element rowElem = (Element)enumerator.Current;
                string str = rowElem.Kind.ToString();
                if ((str == "Empty") || (str == "Caption"))
                {
                    this.IterateItems(childTable.ParentTable, rowElem, rowIdx, ref index, ref groupIdx);
                }
                else
                {
                    // Advances to the partner element; IterateItems is called with that one in
                    // place of the element read above.
                    enumerator.MoveNext();
                    rowElem = (Element)enumerator.Current;
                    this.IterateItems(childTable.ParentTable, rowElem, rowIdx, ref index, ref groupIdx);
                }
            }
        }
        else
        {
            // Plain case: each element is passed on in order until the enumerator is exhausted.
            while (true)
            {
                if (!enumerator.MoveNext())
                {
                    return;
                }
                Element rowElem = (Element)enumerator.Current;
                this.IterateItems(childTable.ParentTable, rowElem, rowIdx, ref index, ref groupIdx);
            }
        }
    }

    /// <summary>
    /// Dispatches one element by kind; kinds without a case, such as Empty, write nothing and leave
    /// index unchanged.
    /// </summary>
    private void IterateItems(GridTable table, Element rowElem, int rowIdx, ref int index, ref int groupIdx)
    {
        int count = table.DisplayElements.Count;
        switch (rowElem.Kind)
        {
            case DisplayElementKind.NestedTable:
                // A nested table element re-enters IterateElements with its child table, keeping
                // the same index and groupIdx.
                this.IterateElements(((GridNestedTable)rowElem).ChildTable, ref index, ref groupIdx);
                break;

            case DisplayElementKind.Caption:
                // With top-level captions hidden and no grouped columns, no caption is written.
                if (_gridGroupingControl.TopLevelGroupOptions.ShowCaption == false && table.ParentTableDescriptor.GroupedColumns.Count == 0)
                    return;
                    // The else below pairs with this if. With captions hidden, the first caption
                    // seen only sets val and is skipped, and later captions are written. With
                    // captions shown, every caption reaches ProcessCaption.
                    if (_gridGroupingControl.TopLevelGroupOptions.ShowCaption == false && !val)
                    {
                        val = true;
                        return;
                    }
                else
                    this.ProcessCaption((GridCaptionRow)rowElem, table, ref index, groupIdx);
                break;

            // The stacked header, column header and caption methods take groupIdx by value, but
            // records and summaries take it by ref, because a record changes it while placing
            // nested tables.
            case DisplayElementKind.ColumnHeader:
                this.ProcessColumnHeader(rowElem, table, rowIdx, ref index, groupIdx);
                break;

            case DisplayElementKind.Summary:
                this.ProcessSummaryRow((GridSummaryRow)rowElem, table, ref index, ref groupIdx);
                break;

            case DisplayElementKind.Record:
                ProcessRecordRow(rowElem, (RecordRow)rowElem, table, ref index, ref groupIdx);
                break;

            case DisplayElementKind.StackedHeader:
                this.ProcessStackedHeader(rowElem, table, rowIdx, ref index, groupIdx);
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Adds up the display element counts of the first nested table of each expanded record in the
    /// table. Example: three records, one of them expanded with a child showing 4 display elements,
    /// give 4.
    /// </summary>
    private int vRowCount(Syncfusion.Grouping.ChildTable childTable)
    {
        int rCount = 0;
        foreach (Element rowElem in (IEnumerable)childTable.DisplayElements)
        {
            switch (rowElem.Kind)
            {
                case DisplayElementKind.Record:

                    Syncfusion.Grouping.Record record = (Element.GetRecord(rowElem));
                    if (record.HasNestedTables == true)
                    {
                        if (record.IsExpanded)
                        {
                            // Only NestedTables[0] is counted, even for records with several
                            // nested tables.
                            rCount = rCount + record.NestedTables[0].ChildTable.DisplayElements.Count;
                        }
                    }

                    break;
            }
        }
        return rCount;
    }
    /// <summary>
    /// Returns the elements of the grid's current page: header rows first on pages after the first,
    /// then the display elements from TopRow to BottomRow.
    /// </summary>
    public IEnumerable VisibleContent(Syncfusion.Grouping.ChildTable childTable)
    {
        IEnumerator enumerator = ((IEnumerable)childTable.DisplayElements).GetEnumerator();
        List<Element> newElement = new List<Element>();
        // On later pages, captions, stacked headers and the column header at the start of the
        // table are collected again, so each page keeps its headings; collection stops at the
        // first column header.
        if (_gridGroupingControl.CurrentPage > 1)
        {
            while (enumerator.MoveNext())
            {
                Element rowElem = (Element)enumerator.Current;
                if (rowElem.Kind == DisplayElementKind.Caption)
                {
                   // A caption is added only when the table says its caption should be shown.
                   if(childTable.ShouldShowCaption())
                    newElement.Add(rowElem);
                }
                else if (rowElem.Kind == DisplayElementKind.StackedHeader)
                {
                    newElement.Add(rowElem);
                }
                else if (rowElem.Kind == DisplayElementKind.ColumnHeader)
                {
                    newElement.Add(rowElem);
                    break;
                }
            }
        }
        // Both ends are inclusive. Example: TopRow 10 and BottomRow 19 add display elements 10
        // through 19, ten rows at most.
        for (int rowIdx = this.PageInfo.VisiblePage.TopRow; rowIdx <= this.PageInfo.VisiblePage.BottomRow; rowIdx++)
        {
            Element tableElement = childTable.DisplayElements[rowIdx];
                // Frozen records are left out of the page list.
                if (tableElement.Kind != DisplayElementKind.FrozenRecord)
                {
                    newElement.Add(tableElement);
                }
        }
        return newElement;
    }
    /// <summary>
    /// Turns a range counted over data rows into a slice of display elements. It counts the leading
    /// caption and header rows, adds the nested row count to the end and returns the header rows
    /// followed by the slice.
    /// </summary>
    public IEnumerable PartialExport(Syncfusion.Grouping.ChildTable cTable, int startIdx, int EndIdx)
    {
        int i = 0;
        this.vNestedCount = 0;
        IEnumerator enumerator = ((IEnumerable)cTable.DisplayElements).GetEnumerator();
        List<Element> newElement = new List<Element>();
        // The table's own caption element is put first when cTable.IsCaption() returns false.
        if (cTable.IsCaption() == false)
            newElement.Add(cTable.DisplayElements[cTable.DisplayElements.IndexOf(((Syncfusion.Grouping.Group)cTable).Caption)]);
        while (enumerator.MoveNext())
        {
            Element rowElem = (Element)enumerator.Current;
            // i counts caption, empty, stacked header and column header elements up to and
            // including the first column header or stacked header, which is where this loop stops.
            if (rowElem.Kind == DisplayElementKind.Caption || rowElem.Kind == DisplayElementKind.Empty || rowElem.Kind == DisplayElementKind.StackedHeader || rowElem.Kind == DisplayElementKind.ColumnHeader)
            {
                i = i + 1;
            }
            if (rowElem.Kind == DisplayElementKind.Record)
            {
                Syncfusion.Grouping.Record record = (Element.GetRecord(rowElem));
                Syncfusion.Grouping.NestedTable nestedTable = record.NestedTables[0];
                int count = nestedTable.ChildTable.Elements.Count;
            }
            if (rowElem.Kind == DisplayElementKind.ColumnHeader)
            {
                newElement.Add(rowElem);
                break;
            }
            if (rowElem.Kind == DisplayElementKind.StackedHeader)
            {
                newElement.Add(rowElem);
                break;
            }
        }
        // Resumes after that header and scans the rest of the table for expanded records with
        // nested tables.
        while (enumerator.MoveNext())
        {
            Element rowElem = (Element)enumerator.Current;
            if (rowElem.Kind == DisplayElementKind.Record)
            {
                Syncfusion.Grouping.Record record = (Element.GetRecord(rowElem));
                Syncfusion.Grouping.ChildTable ndTable = null;
                if (record.IsExpanded == true && record.NestedTables.Count > 0)
                {
                    ndTable = record.NestedTables[0].ChildTable;
                    // vNestedCount is reset at the start of each call, so only rows of this table
                    // are counted.
                    this.vNestedCount = this.vNestedCount + ndTable.Elements.Count;
                }
            }
        }
        // A start of 0 and a start of 1 map to the same row. Example: with a caption and a column
        // header, i is 2, so start 3 becomes display index 4.
        if (startIdx == 0)
        {
            startIdx = startIdx + i;
        }
        else
        {
            startIdx = startIdx - 1 + i;
        }
        // End is exclusive after the shift. Example: with i 2 and no nested rows, range 3 to 6
        // becomes indexes 4 to 7, so rows 3 to 6 are exported inclusive.
        EndIdx = EndIdx +i+ vNestedCount;
        // Indexes past the end of DisplayElements are not checked, so the range must fit inside
        // the table.
        for (int rowIdx = startIdx; rowIdx < EndIdx; rowIdx++)
        {
            Element tableElement = cTable.DisplayElements[rowIdx];
            newElement.Add(tableElement);
        }
        return newElement;
    }
    #endregion

    #region Structure Elements
    /// <summary>
    /// Writes a group caption into row index at column groupIdx, colors its first and last cells,
    /// and merges it across the row when the caption has no summaries to share the row with.
    /// </summary>
    private void ProcessCaption(GridCaptionRow captionRow, GridTable table, ref int index, int groupIdx)
    {
        // groupIdx is a by-value copy, so zeroing it for row 0 affects only this call.
        if (index == 0)
            groupIdx = 0;
        GridTableDescriptor descriptor = captionRow.ParentTableDescriptor;

        // The group's CaptionText is used when the parent group provides options; otherwise a
        // default pattern with category and record count placeholders is filled in.
        var id =(captionRow as Element).ParentGroup as IGridGroupOptionsSource;
        string formatString;
        if (id != null)
            formatString = id.GroupOptions.CaptionText;
        else
            formatString = "{CategoryCaption}: {Category} - {RecordCount} Items"; ;
        ExportRecordRow(index, groupIdx, GridEngine.GetGroupCaptionDisplayText(captionRow.ParentGroup, formatString, GridGroupingControl.Engine));
        // Must follow ExportRecordRow, because the caption font is set on the text range that call
        // appended.
        CopyStyles(captionRow.Appearance.GroupCaptionCell, CellStyleInfoType.CaptionRow, index, groupIdx, wordTable);
        CopyBorders(GridTableCellType.GroupCaptionCell, index, groupIdx, wordTable);
        // The last cell of the table gets caption borders too, so both ends of the caption row
        // match.
        CopyBorders(GridTableCellType.GroupCaptionCell, index, wordTable.LastCell.GetCellIndex(), wordTable);
        GridTableModel tableModel = captionRow.ParentTable.TableModel;
        // num is the table model's column count without the indent columns; at least one data
        // column is needed for any merge.
        int num = tableModel.ColCount - tableModel.GetColumnIndentCount();
        // headCount is not assigned after its initial 0 in this class, so this branch covers only
        // a caption at row 0, which merges even when caption summaries exist.
        if (index <= headCount && num > 0)
        {

            MergeCells(index, groupIdx, index, descriptor.VisibleColumns.Count - 1, wordTable);
        }
        else if (num > 0 && !captionRow.Engine.ChildGroupOptions.HasCaptionSummaryRow)
        {
            MergeCells(index, groupIdx, index, descriptor.VisibleColumns.Count - 1, wordTable);
        }

        ExportingToWordEventArgs e = new ExportingToWordEventArgs(wordTable.Rows[index].Cells[groupIdx], captionRow);
        OnFormatWordCell(e);

        // ProcessSummaryRow writes into row curCapIndex and compares gCapCount with its own count
        // to tell the last summary from the others.
        curCapIndex = index;
        gCapCount++;
        index = index + 1;
    }

    /// <summary>
    /// Writes one stacked header row: each header's text goes into the first visible column it
    /// covers, and that cell is merged across the neighboring columns the same header covers.
    /// Columns outside any header, and columns in column sets, stay empty.
    /// </summary>
    private void ProcessStackedHeader(Syncfusion.Grouping.Element recordElement, GridTable table, int rowIdx, ref int index, int groupIdx)
    {
        GridStackedHeaderRow stackedHeader = (GridStackedHeaderRow)recordElement;
        GridTableDescriptor descriptor = (GridTableDescriptor)recordElement.ParentTableDescriptor;

        GridStackedHeaderDescriptorCollection stkColl = stackedHeader.StackedHeaderRowDescriptor.Headers;
        GridColumnSetDescriptorCollection columnSets = descriptor.ColumnSets;
        for (int j = 0; j < descriptor.VisibleColumns.Count; j++)
        {
            GridVisibleColumnDescriptor vColDes = descriptor.VisibleColumns[j];
            GridTableCellStyleInfo cstyle = table.GetTableCellStyle(rowIdx, j + 1);
            if (descriptor.Columns.Contains(vColDes.Name) && !columnSets.Contains(vColDes.Name))
            {
                GridStackedHeaderDescriptor hd = null;
                // Uses the first stacked header whose columns include this one.
                foreach (GridStackedHeaderDescriptor myhead in stkColl)
                {
                    if (myhead.VisibleColumns.Find(vColDes.Name) != -1)
                    {
                        hd = myhead;
                        break;
                    }
                }
                if (hd != null)
                {
                    // Counts how many of the following visible columns belong to the same header.
                    // Example: with columns A, B, C, D and a header over B and C, at B this
                    // returns 1, so cells B and C are merged.
                    int nextIndx = CheckNext(descriptor.VisibleColumns, j, hd);
                    var value = hd.HeaderText != null ? hd.HeaderText : hd.GetName();
                    this.ExportRecordRow(index, j + groupIdx, value);
                    CopyStyles(cstyle, index, j + groupIdx, wordTable);
                    CopyBorders(GridTableCellType.StackedHeaderCell, index, j + groupIdx, wordTable);
                    MergeCells(index, j + groupIdx, index, j + groupIdx + nextIndx, wordTable);
                    ExportingToWordEventArgs e = new ExportingToWordEventArgs(wordTable.Rows[index].Cells[j + groupIdx], (Element)recordElement);
                    OnFormatWordCell(e);
                    // Jumps over the merged columns; with the loop's own increment, the next
                    // column examined is the first one after the span, D in the example.
                    j = j + nextIndx;
                }
            }
        }
        index = index + 1;
    }
    /// <summary>
    /// Returns the number of visible columns after CurIndex that belong to gsHD without a gap, by
    /// calling itself on each next column. It returns 0 when the next column is outside the header
    /// or does not exist.
    /// </summary>
    private int CheckNext(GridVisibleColumnDescriptorCollection gvCC, int CurIndex, GridStackedHeaderDescriptor gsHD)
    {
        if (gvCC.Count > CurIndex + 1)
        {
            if (gsHD.VisibleColumns.Find(gvCC[CurIndex + 1].Name) != -1)
            {
                int check = 0;
                check = CheckNext(gvCC, CurIndex + 1, gsHD);
                return check + 1;
            }
        }
        return 0;
    }
    /// <summary>
    /// Writes the column header row: each plain visible column's HeaderText, or its name when
    /// HeaderText is null, goes into column j plus groupIdx; column sets are passed to
    /// ProcessColumnSets.
    /// </summary>
    private void ProcessColumnHeader(Syncfusion.Grouping.Element recordElement, GridTable table, int rowIdx, ref int index, int groupIdx)
    {
        GridColumnHeaderRow columnHeader = (GridColumnHeaderRow)recordElement;
        GridTableDescriptor descriptor = (GridTableDescriptor)recordElement.ParentTableDescriptor;

        GridColumnSetDescriptorCollection columnSets = descriptor.ColumnSets;
        for (int j = 0; j < descriptor.VisibleColumns.Count; j++)
        {

            GridVisibleColumnDescriptor vColDes = descriptor.VisibleColumns[j];
            // The style cell is taken from grid row rowIdx plus one and column j plus one.
            GridTableCellStyleInfo cstyle = table.GetTableCellStyle(rowIdx + 1, j + 1);
            if (descriptor.Columns.Contains(vColDes.Name))
            {
                if (!columnSets.Contains(vColDes.Name))
                {
                    int colIdx = descriptor.Columns.Find(vColDes.Name);
                    var value = descriptor.Columns[colIdx].HeaderText != null ? descriptor.Columns[colIdx].HeaderText : vColDes.Name;
                    this.ExportRecordRow(index, j + groupIdx, value);
                    CopyStyles(cstyle, index, j + groupIdx, wordTable);
                    CopyBorders(GridTableCellType.ColumnHeaderCell, index, j + groupIdx, wordTable);
                    ExportingToWordEventArgs e = new ExportingToWordEventArgs(wordTable.Rows[index].Cells[j + groupIdx], (Element)recordElement);
                    OnFormatWordCell(e);

                }
            }
            else
            {
                // Visible columns not found in Columns are treated as column set names.
                ProcessColumnSets(cstyle, descriptor.Columns, descriptor.ColumnSets.GetColumnSetDescriptor(vColDes.Name), ref index, ref j);
            }
        }
        index = index + 1;
    }
    /// <summary>
    /// Hands each span's header text and range to the base class's range-aware ExportRecordRow
    /// overload, in span order.
    /// </summary>
    private void ProcessColumnSets(GridTableCellStyleInfo style, GridColumnDescriptorCollection columns, GridColumnSetDescriptor colSetDesc, ref int index, ref int colIdx)
    {
        for (int i = 0; i < colSetDesc.ColumnSpans.Count; i++)
        {
            GridColumnSpanDescriptor colSpanDesc = colSetDesc.ColumnSpans[i];
            string value = columns.GetColumnDescriptor(colSpanDesc.Name).HeaderText;
            ExportRecordRow(style, index, colIdx, colSpanDesc.Range, value, i);
        }
    }
    /// <summary>
    /// Writes one record's field values, shifted right by groupIdx. Then, depending on mode and
    /// ExportNestedTable, it adds one row per nested table holding a child grid.
    /// </summary>
    private void ProcessRecordRow(Syncfusion.Grouping.Element rowElem, Syncfusion.Grouping.RecordRow recordElement, GridTable table, ref int index, ref int groupIdx)
    {
        GridTableDescriptor descriptor = (GridTableDescriptor)recordElement.ParentTableDescriptor;
        FieldDescriptorCollection fieldDescriptors = recordElement.ParentTable.TableDescriptor.Fields;

        GridColumnSetDescriptorCollection colSetDescriptors = descriptor.ColumnSets;
        GridTableCellStyleInfo cstyle = null;
        for (int i = 0; i < descriptor.VisibleColumns.Count; i++)
        {
            // The nesting offset groupIdx moves every field to the right, so nested levels line up
            // under their merged parent cell.
            int colIdx = groupIdx + i;
            GridVisibleColumnDescriptor columnDescriptor = descriptor.VisibleColumns[i];
            if (descriptor.Columns.Contains(columnDescriptor.Name))
            {
                // The style comes from the grid for this record and column, so it reflects the
                // grid's own cell type, for example alternate rows.
                cstyle = table.GetTableCellStyle(Element.GetRecord(recordElement), columnDescriptor);
                if (!colSetDescriptors.Contains(columnDescriptor.Name))
                {
                    FieldDescriptor fieldDescriptor = fieldDescriptors[columnDescriptor.Name];
                    // A null or empty value writes nothing, and CopyStyles then formats the text
                    // range from an earlier cell.
                    ExportRecordRow(index, colIdx, recordElement.ParentRecord.GetValue(fieldDescriptor));
                    CopyStyles(cstyle, index, colIdx, wordTable);
                    CopyBorders(GridTableCellType.RecordFieldCell, index, colIdx, wordTable);
                    ExportingToWordEventArgs e = new ExportingToWordEventArgs(wordTable.Rows[index].Cells[(i + groupIdx)], recordElement);
                    OnFormatWordCell(e);
                }
            }
            else
            {
                ProcessColumnSets(recordElement, table, cstyle, descriptor.ColumnSets.GetColumnSetDescriptor(columnDescriptor.Name), ref index, ref i);
            }
        }
        // The record row is complete; nested tables start on the next row.
        index = index + 1;
        Syncfusion.Grouping.Record record = (Element.GetRecord(rowElem));
        #region nestedtable

        int nestCount = record.NestedTables.Count;
        // Visible mode exports nested tables only for expanded records; the other modes export
        // them for collapsed records too.
        if (ConverterOptionsExt == ConverterOptionsExt.Visible)
        {
            if (_exportNestedTable == true)
            {
                if (record.IsExpanded)
                {
                    for (int i = 0; i < nestCount; i++)
                    {
                        // Child grids sit one column further right; the offset is restored after
                        // each one so that sibling nested tables share the same column.
                        groupIdx = groupIdx + 1;
                        Syncfusion.Grouping.NestedTable nestedTable = record.NestedTables[i];
                        Syncfusion.Grouping.ChildTable cTable = nestedTable.ChildTable;
                        ProcessChildTable(cTable, index, ref groupIdx, wordTable);
                        groupIdx = groupIdx - 1;
                        // Each nested table takes one row of this table.
                        index = index + 1;
                    }
                }
            }
        }
        else
        {
            // Same placement as above without the expansion check.
            if (_exportNestedTable == true)
            {
                for (int i = 0; i < nestCount; i++)
                {
                    groupIdx = groupIdx + 1;
                    Syncfusion.Grouping.NestedTable nestedTable = record.NestedTables[i];
                    Syncfusion.Grouping.ChildTable cTable = nestedTable.ChildTable;
                    ProcessChildTable(cTable, index, ref groupIdx, wordTable);
                    groupIdx = groupIdx - 1;
                    index = index + 1;
                }

            }
        }
        #endregion

    }

    /// <summary>
    /// Record form of the column set writer: each span's value and its own style are handed to the
    /// base range-aware ExportRecordRow overload.
    /// </summary>
    private void ProcessColumnSets(Syncfusion.Grouping.RecordRow recordElement, GridTable table, GridTableCellStyleInfo style, GridColumnSetDescriptor colSetDesc, ref int index, ref int colIdx)
    {
        for (int i = 0; i < colSetDesc.ColumnSpans.Count; i++)
        {
            GridColumnSpanDescriptor colSpanDesc = colSetDesc.ColumnSpans[i];
            FieldDescriptor fieldDescriptor = recordElement.ParentTable.TableDescriptor.Fields[colSpanDesc.Name];
            style = table.GetTableCellStyle(recordElement.ParentRecord, fieldDescriptor);
            ExportRecordRow(style, index, colIdx, colSpanDesc.Range, recordElement.ParentRecord.GetValue(fieldDescriptor), i);
        }
    }
    /// <summary>
    /// Writes the values of one summary row. Most summaries go into the caption row written before
    /// them and their reserved row is removed; the last summary keeps a row of its own with the
    /// title in its first cell.
    /// </summary>
    private void ProcessSummaryRow(GridSummaryRow summaryRowElem, GridTable table, ref int index, ref int groupIdx)
    {
        bool isLastSummaryRow = false;
        GridTableDescriptor descriptor = summaryRowElem.ParentTableDescriptor;
        GridSummaryRowDescriptor sumRowdesc = summaryRowElem.SummaryRowDescriptor;
        // The last summary is recognized when the captions written so far are one more than the
        // summaries handled. Example: after three captions and two summaries, 3 equals 2 plus 1,
        // so this one gets its own row.
        if (gCapCount == summaryCount + 1)
        {
            isLastSummaryRow = true;
        }
        int vColCnt = 0;
        for (int i = 0; i < sumRowdesc.SummaryColumns.Count; i++)
        {
            GridSummaryColumnDescriptor sumColDesc = sumRowdesc.SummaryColumns[i];
            // vColCnt becomes the index of the visible column named by DisplayColumn; every column
            // of the caption row gets caption-summary borders either way.
            for (int ic = 0; ic < descriptor.VisibleColumns.Count; ic++)
            {
                GridVisibleColumnDescriptor val = descriptor.VisibleColumns[ic];
                if (sumColDesc.DisplayColumn == val.Name)
                {
                    vColCnt = ic;
                    CopyBorders(GridTableCellType.GroupCaptionSummaryCell, curCapIndex, ic, wordTable);

                }
                else
                {
                    CopyBorders(GridTableCellType.GroupCaptionSummaryCell, curCapIndex, ic, wordTable);
                }
            }
            // A summary that is not the last has its value placed in the caption row at
            // curCapIndex.
            if (isLastSummaryRow == false)
            {
                wordRow = wordTable.Rows[curCapIndex] as WTableRow;
                // A non-last summary is written into the preceding caption row at column vColCnt.
                // This relies on a caption having been processed first, so that curCapIndex
                // points at it.
                textRange = wordRow.Cells[vColCnt].AddParagraph().AppendText(sumColDesc.GetDisplayText((summaryRowElem as Element).ParentGroup).ToString()) as WTextRange;
                for (int c = 0; c < descriptor.VisibleColumns.Count; c++)
                {
                    // Each column of the caption row is styled as a caption; each call formats the
                    // summary text just appended while coloring a different cell.
                    CopyStyles(table.Appearance.SummaryFieldCell, CellStyleInfoType.CaptionRow, curCapIndex, c, wordTable);
                }
            }
            else
            {
                // The last summary appends an extra row at the end of the table, and its text
                // still goes into the row at index.
                wordTable.AddRow();
            }

            if (!isLastSummaryRow)
            {
                // The row reserved for this summary is dropped, so the next element's row moves up
                // into index and index is not advanced.
                wordTable.Rows.RemoveAt(index);
            }
            else
            {
                // The last summary is styled as a summary row across every visible column.
                wordRow = wordTable.Rows[index] as WTableRow;
                for (int c = 0; c < descriptor.VisibleColumns.Count; c++)
                {
                    var ind = wordTable.Rows.IndexOf(wordRow);
                    CopyStyles(table.Appearance.SummaryFieldCell, CellStyleInfoType.SummaryRow, ind, c, wordTable);
                    CopyBorders(GridTableCellType.GroupCaptionSummaryCell, ind, c, wordTable);
                }
                // The row title goes into the first cell and the value into the summary column's
                // cell.
                wordRow.Cells[0].AddParagraph().AppendText(sumRowdesc.Title);
                wordRow.Cells[vColCnt].AddParagraph().AppendText(sumColDesc.GetDisplayText((summaryRowElem as Element).ParentGroup).ToString());

            }
            ExportingToWordEventArgs e = new ExportingToWordEventArgs(wordTable.Rows[index].Cells[vColCnt], summaryRowElem);
            OnFormatWordCell(e);
        }
        // Counted after the row is handled, so the next summary's last-row test includes this one.
        summaryCount++;
    }
    /// <summary>
    /// gIdx is the column offset inside child grids, shared through ProcessChildTable and
    /// ProcessNestedRecordRow. The others link captions to summaries, record the nested column
    /// count, or hold a count of header rows.
    /// </summary>
    int gIdx = 0, curCapIndex = 0, nColCount = 0, nestedRowCount = 0, headCount = 0, summaryCount = 0, gCapCount = 0;

    #region Exporting Methods
    /// <summary>
    /// Appends the value's text as a new paragraph in the addressed cell and keeps the whole row on
    /// one page. Null and empty values write nothing and leave textRange unchanged.
    /// </summary>
    protected override void ExportRecordRow(int rowIdx, int colIdx, object value)
    {
        wordRow = wordTable.Rows[rowIdx] as WTableRow;
        // Set on every row that is written, so no exported row splits across a page break.
        wordRow.RowFormat.IsBreakAcrossPages = false;
        if (value != null && value != string.Empty)
        {
            textRange = wordRow.Cells[colIdx].AddParagraph().AppendText(value.ToString()) as WTextRange;
        }
    }
    protected override void ExportRecordRow(int rowIdx, int colIdx, string value)
    {
        wordRow = wordTable.Rows[rowIdx] as WTableRow;
        wordRow.RowFormat.IsBreakAcrossPages = false;
        if(value != null&&value != string.Empty)
        {
            textRange = wordRow.Cells[colIdx].AddParagraph().AppendText(value.ToString()) as WTextRange;
        }
    }
    /// <summary>
    /// Writes into the given table instead of the outer one; child grids use this overload.
    /// </summary>
    protected override void ExportRecordRow(int rowIdx, int colIdx, string value, IWTable wTable)
    {
        wordRow = wTable.Rows[rowIdx] as WTableRow;
        wordRow.RowFormat.IsBreakAcrossPages = false;
        if (value != null && value != string.Empty)
        {
            textRange = wordRow.Cells[colIdx].AddParagraph().AppendText(value.ToString()) as WTextRange;
        }
    }
    /// <summary>
    /// Merges horizontally within one row only. Example: (3,1,3,4) marks cell 1 as the start and
    /// cells 2 to 4 as continuations. A request spanning rows, or one whose end is not right of its
    /// start, changes nothing.
    /// </summary>
    protected override void MergeCells(int rowIdx, int colIdx, int lastRowIdx, int lastColIdx, IWTable iWordTable)
    {
        if (lastColIdx > colIdx && rowIdx == lastRowIdx)
        {
            iWordTable.Rows[rowIdx].Cells[colIdx].CellFormat.HorizontalMerge = CellMerge.Start;
            for (int i = colIdx + 1; i <= lastColIdx; i++)
            {
                iWordTable.Rows[rowIdx].Cells[i].CellFormat.HorizontalMerge = CellMerge.Continue;
            }
        }
    }
    #endregion
    #endregion

    #region NestedTable

    /// <summary>
    /// Fills the cell at row index and column groupIdx with a new table that holds a nested child
    /// grid. It writes the child's records, captions and column headers into that table, using gIdx
    /// as the shared column offset.
    /// </summary>
    public void ProcessChildTable(Syncfusion.Grouping.ChildTable childTable, int index, ref int groupIdx, IWTable iwordTable)
    {
        GridTableDescriptor descriptor = (GridTableDescriptor)childTable.ParentTableDescriptor;
        IEnumerable elements;
        // Visible mode with paging uses the displayed elements; every other case uses the full
        // element list.
        if ((ConverterOptionsExt == ConverterOptionsExt.Visible) && (this._gridGroupingControl.PageSize != 0))
        {
            elements = childTable.DisplayElements;
        }
        else
        {
            elements = childTable.Elements;
        }

        IEnumerator enumerator = elements.GetEnumerator();

        //Filling the innergrid in a outergrid cell
        WTableRow ChildrowData = (WTableRow)iwordTable.AddRow();
        // Borders go onto row index, the row that will hold the child grid; the loop bound comes
        // from the newly appended row's cell count.
        for (int i = 0; i < ChildrowData.Cells.Count; i++)
        {
            CopyBorders(GridTableCellType.RecordFieldCell, index, i, iwordTable);
        }
            // Merges from the nesting column to the last column. Example: with groupIdx 1 and
            // _colCount 5, cells 1 to 4 become one cell and cell 0 stays as an indent.
            MergeCells(index, groupIdx, index, _colCount-1, iwordTable);
        // The outer table's padding is set each time a child grid is added.
        iwordTable.TableFormat.Paddings.All = 2;

        IWTable childGrid = iwordTable.Rows[index].Cells[groupIdx].AddTable();
        //Creating nested table
        int gridRowCount = 0;
        // Shared field that holds the child's visible column count, which is the number of columns
        // in the child grid.
        nColCount = descriptor.VisibleColumns.Count;
        RowFormat format = new RowFormat();
        format.HorizontalAlignment = RowAlignment.Center;
        format.Paddings.All = 5;
        // Row count for the child grid: Visible removes the rows of deeper expanded tables, Custom
        // keeps the full count, and All removes those rows and the group count. Example: All with
        // 12 elements, 3 deeper rows and 1 group reserves 8 rows.
        int count = ((IList)elements).Count;
        
        if (ConverterOptionsExt == ConverterOptionsExt.Visible)
        {
            count = count - vRowCount(childTable);
    }
        else if (ConverterOptionsExt == ConverterOptionsExt.Custom)
        {
            count = ((IList)elements).Count;
        }
        
        if (ConverterOptionsExt == ConverterOptionsExt.All)
        {
            count = (count - (vRowCount(childTable)+((Syncfusion.Grouping.Group)childTable).Groups.Count));
    }
        childGrid.TableFormat.HorizontalAlignment = RowAlignment.Center;
        // Each column width is the host cell's width scaled by (_colCount - 1) / nColCount, minus
        // 0.5. Example: width 100, _colCount 5 and 4 child columns give 99.5.
        childGrid.ResetCells(count, nColCount, format, iwordTable.Rows[index].Cells[groupIdx].Width * (_colCount-1)/nColCount -(float)0.5);

        while (enumerator.MoveNext())
        {
            Element rowElem = (Element)enumerator.Current;
            switch (rowElem.Kind)
            {
                case DisplayElementKind.Record:
                    // gIdx is a field passed by ref, so deeper child grids shift and restore the
                    // same offset.
                    ProcessNestedRecordRow(rowElem, (RecordRow)rowElem, childTable, ref gridRowCount, ref gIdx, childGrid);
                    break;

                case DisplayElementKind.Caption:
                    // Nested captions follow the same rule as top-level ones but read
                    // NestedTableGroupOptions: captions are hidden only when the options hide them
                    // and no columns are grouped.
                    if (_gridGroupingControl.NestedTableGroupOptions.ShowCaption == true || childTable.ParentTableDescriptor.GroupedColumns.Count != 0)
                    {
                        if (_gridGroupingControl.NestedTableGroupOptions.ShowCaption == false && !val)
                        {
                            val = true;
                            // This leaves only the switch; the elements after the caption are
                            // still exported.
                            break;
                        }
                        else
                        this.ProcessGroupCaption((GridCaptionRow)rowElem, ref gridRowCount, childTable, gIdx, childGrid);
                        
                    }
                    break;

                // Summaries, stacked headers and other kinds write nothing into child grids;
                // nested tables below this level come from ProcessNestedRecordRow.
                case DisplayElementKind.ColumnHeader:
                    this.ProcessNestedColumnHeader(rowElem, childTable, ref gridRowCount, gIdx, childGrid);
                    break;

                 default:
                    break;
            }
        }
            // Removes the last row of the nested table. Rows are reserved by ResetCells and then
            // filled by index, so one spare row is left over and dropped here.
            childGrid.Rows.Remove(childGrid.Rows.LastItem as WTableRow);
    }

    /// <summary>
    /// Writes a group caption into column 0 of the child grid at rowIndex, merged across the row
    /// when CCount is above zero, then advances rowIndex.
    /// </summary>
    public void ProcessGroupCaption(GridCaptionRow captionRow, ref int rowIndex, Syncfusion.Grouping.ChildTable table, int gIdx, IWTable childGrid)
    {
        GridTableDescriptor descriptor = captionRow.ParentTableDescriptor;

        var id = (captionRow as Element).ParentGroup as IGridGroupOptionsSource;
        string formatString;
        if (id != null)
            formatString = id.GroupOptions.CaptionText;
        else
            formatString = "{CategoryCaption}: {Category} - {RecordCount} Items"; ;
        // CCount is set once per export by GetColCount, so this choice is the same for every
        // nested caption.
        if (CCount > 0)
        {
            this.MergeCells(rowIndex, 0, rowIndex, descriptor.VisibleColumns.Count - 1, childGrid);
        }
        // Written after the merge, into the start cell that now spans the row.
        ExportRecordRow(rowIndex, 0, GridEngine.GetGroupCaptionDisplayText(captionRow.ParentGroup, formatString, GridGroupingControl.Engine), childGrid);
        CopyStyles(captionRow.Appearance.GroupCaptionCell, CellStyleInfoType.CaptionRow, rowIndex, 0, childGrid);
        CopyBorders(GridTableCellType.GroupCaptionCell, rowIndex, 0, childGrid);
        // The last cell gets caption borders as well, so both ends of the merged row match.
        CopyBorders(GridTableCellType.GroupCaptionCell, rowIndex, childGrid.LastCell.GetCellIndex(), childGrid);

        GridTableModel tableModel = captionRow.ParentTable.TableModel;

        ExportingToWordEventArgs e = new ExportingToWordEventArgs(childGrid.Rows[rowIndex].Cells[0], captionRow);
        OnFormatWordCell(e);
        rowIndex = rowIndex + 1;
    }

    /// <summary>
    /// Writes a child grid's column header row starting at column 0, with no offset, because the
    /// child grid has its own columns.
    /// </summary>
    public void ProcessNestedColumnHeader(Syncfusion.Grouping.Element recordElement, Syncfusion.Grouping.ChildTable table, ref int rowIndex, int gIdx, IWTable childGrid)
    {
        GridColumnHeaderRow columnHeader = (GridColumnHeaderRow)recordElement;
        GridTableDescriptor descriptor = (GridTableDescriptor)recordElement.ParentTableDescriptor;

        GridColumnSetDescriptorCollection columnSets = descriptor.ColumnSets;
        for (int j = 0; j < descriptor.VisibleColumns.Count; j++)
        {

            GridVisibleColumnDescriptor vColDes = descriptor.VisibleColumns[j];
            // The style is taken from the parent GridTable at row gIdx and column j plus two.
            GridTableCellStyleInfo cstyle = ((GridTable)table.ParentTable).GetTableCellStyle(gIdx, j + 2);
            if (descriptor.Columns.Contains(vColDes.Name))
            {
                if (!columnSets.Contains(vColDes.Name))
                {
                    int colIdx = descriptor.Columns.Find(vColDes.Name);
                    var value = descriptor.Columns[colIdx].HeaderText != null ? descriptor.Columns[colIdx].HeaderText : vColDes.Name;
                    this.ExportRecordRow(rowIndex, j, value,childGrid);
                    CopyStyles(cstyle, rowIndex, j, childGrid);
                    // Header cells use the caption border type, so an autoformat gives them its
                    // main border color rather than the content color.
                    CopyBorders(GridTableCellType.GroupCaptionCell, rowIndex, j, childGrid);
                    ExportingToWordEventArgs e = new ExportingToWordEventArgs(childGrid.Rows[rowIndex].Cells[j], recordElement);
                    OnFormatWordCell(e);

                }
            }
            else
            {
                ProcessColumnSets(cstyle, descriptor.Columns, descriptor.ColumnSets.GetColumnSetDescriptor(vColDes.Name), ref rowIndex, ref j);
            }
        }
        rowIndex = rowIndex + 1;
    }

    /// <summary>
    /// Writes one record of a child grid into nTable at rowIndex from column 0, then adds one more
    /// row per nested table holding a deeper child grid.
    /// </summary>
    public void ProcessNestedRecordRow(Syncfusion.Grouping.Element rowElem, Syncfusion.Grouping.RecordRow recordElement, Syncfusion.Grouping.ChildTable table, ref int rowIndex, ref int gIdx, IWTable nTable)
    {
        GridTableDescriptor descriptor = (GridTableDescriptor)recordElement.ParentTableDescriptor;
        FieldDescriptorCollection fieldDescriptors = recordElement.ParentTable.TableDescriptor.Fields;

        GridColumnSetDescriptorCollection colSetDescriptors = descriptor.ColumnSets;
        GridTableCellStyleInfo cstyle = null;
        for (int i = 0; i < descriptor.VisibleColumns.Count; i++)
        {
            GridVisibleColumnDescriptor columnDescriptor = descriptor.VisibleColumns[i]; 
            if (descriptor.Columns.Contains(columnDescriptor.Name))
            {
                cstyle = ((GridTable)table.ParentTable).GetTableCellStyle(rowElem.ParentRecord, columnDescriptor); 
                if (!colSetDescriptors.Contains(columnDescriptor.Name))
                {
                    FieldDescriptor fieldDescriptor = fieldDescriptors[columnDescriptor.Name];
                    CopyBorders(GridTableCellType.GroupCaptionCell, rowIndex, i, nTable);
                    // Convert.ToString turns a null value into an empty string, so nothing is
                    // appended for it.
                    ExportRecordRow(rowIndex, i, Convert.ToString(recordElement.ParentRecord.GetValue(fieldDescriptor)),nTable);
                    CopyStyles(cstyle, rowIndex, i, nTable);
                    ExportingToWordEventArgs e = new ExportingToWordEventArgs(nTable.Rows[rowIndex].Cells[(i)], recordElement);
                    OnFormatWordCell(e);
                }
            }
            else
            {
                ProcessColumnSets(recordElement, (GridTable)table.ParentTable, cstyle, descriptor.ColumnSets.GetColumnSetDescriptor(columnDescriptor.Name), ref rowIndex, ref i);
            }
        }
        // The record row is done; deeper nested tables go on the next rows of the same child grid.
        rowIndex = rowIndex + 1;
        Syncfusion.Grouping.Record record = (Element.GetRecord(rowElem));
        #region nestedtable

        int nestCount = record.NestedTables.Count;
        // Visible mode requires the record to be expanded and ExportNestedTable to be on.
        if (ConverterOptionsExt == ConverterOptionsExt.Visible)
        {
            if (_exportNestedTable == true)
            {
                if (record.IsExpanded)
                {
                    for (int i = 0; i < nestCount; i++)
                    {
                        gIdx = gIdx + 1;
                        Syncfusion.Grouping.NestedTable nestedTable = record.NestedTables[i];
                        Syncfusion.Grouping.ChildTable cTable = nestedTable.ChildTable;
                        ProcessChildTable(cTable, rowIndex, ref gIdx, nTable);
                        gIdx = gIdx - 1;
                        rowIndex = rowIndex + 1;
                    }
                }
            }
        }
        else
        {
                // Outside Visible mode, every nested table of the record is placed regardless of
                // expansion.
                for (int i = 0; i < nestCount; i++)
                {
                    gIdx = gIdx + 1;
                    Syncfusion.Grouping.NestedTable nestedTable = record.NestedTables[i];
                    Syncfusion.Grouping.ChildTable cTable = nestedTable.ChildTable;
                    ProcessChildTable(cTable, rowIndex, ref gIdx, nTable);
                    gIdx = gIdx - 1;
                    rowIndex = rowIndex + 1;
                }
        }
        #endregion

    }

    #endregion

    #region Apply Styles
    /// <summary>
    /// Colors the cell and formats the last appended text according to the grid cell type and the
    /// autoformat name. Without autoformat it only clears the back color; with ApplyStyles off it
    /// does nothing.
    /// </summary>
    protected override void CopyStyles(GridTableCellStyleInfo style, int rowIdx, int colIdx, IWTable wTable)
    {

        if (IsApplySytles)
        {
            if (UseAutoformat)
            {
                // Each named case uses the palette class of the same name. Unknown names, and cell
                // types not listed in a case, leave the cell unchanged.
                switch (Autoformat)
                {
                    #region Office 2003 Blue
                    // In this case and the next two, stacked headers have a case label of their
                    // own but get the column header color; the later cases list them together with
                    // column headers.
                    case "Office 2003 Blue":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Blue.ColumnHeaderCell;
                                // The font settings go to textRange, the text appended last, not
                                // necessarily to text in the cell at rowIdx and colIdx.
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Blue.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Blue.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Blue.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }

                        break;
                    #endregion
                    #region Office 2003 Olive
                    case "Office 2003 Olive":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Olive.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Olive.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Olive.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Olive.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }

                        break;
                    #endregion
                    #region Office 2003 Silver
                    case "Office 2003 Silver":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Silver.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Silver.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Silver.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Silver.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Office 2007 Blue
                    case "Office 2007 Blue":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Blue.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Blue.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Blue.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Office 2007 Silver
                    case "Office 2007 Silver":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Silver.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Silver.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Silver.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Office 2007 Black
                    case "Office 2007 Black":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Black.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Black.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Black.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Monochrome
                    case "Monochrome":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Monochrome.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Monochrome.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Monochrome.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Vista
                    case "Vista":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Vista.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Vista.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Vista.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Orange
                    case "Orange":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Orange.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Orange.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Orange.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Green
                    case "Green":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Green.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Green.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Green.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Sandy Brown
                    case "Sandy Brown":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = SandyBrown.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = SandyBrown.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = SandyBrown.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Dark Yellow Green
                    case "Dark Yellow Green":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = DarkYellowGreen.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = DarkYellowGreen.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = DarkYellowGreen.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Navy Blue
                    case "Navy Blue":
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.TopLeftHeaderCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = NavyBlue.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.RecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = NavyBlue.RecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                            case GridTableCellType.AlternateRecordFieldCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = NavyBlue.AlternateRecordFieldCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion

                    // An autoformat name with no case leaves both the back color and the text
                    // unchanged.
                    default:
                        break;
                }
            }
            else
            {
                // With autoformat off, only the background is set, to transparent; the text keeps
                // its default formatting.
                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Color.Transparent;
            }
        }
    }
    /// <summary>
    /// Styles caption and summary rows: the CellStyleInfoType selects the palette member, and
    /// caption text is also set bold.
    /// </summary>
    protected override void CopyStyles(Syncfusion.Windows.Forms.Grid.GridStyleInfo styleInfo,CellStyleInfoType style, int rowIdx, int colIdx, IWTable wTable)
    {
        if (IsApplySytles)
        {
            if (UseAutoformat)
            {
                switch (Autoformat)
                {
                    #region Office 2003 Blue
                    case "Office 2003 Blue":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Blue.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            // This first case uses the palette's SummaryRowCell color; the cases
                            // after it give summary rows the ColumnHeaderCell color.
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Blue.SummaryRowCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }

                        break;
                    #endregion
                    #region Office 2003 Olive
                    case "Office 2003 Olive":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Olive.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Olive.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }

                        break;
                    #endregion
                    #region Office 2003 Silver
                    case "Office 2003 Silver":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Silver.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2003Silver.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Office 2007 Blue
                    case "Office 2007 Blue":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Blue.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                // This case gives caption and summary text a white color instead
                                // of black.
                                textRange.CharacterFormat.TextColor = Color.White;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Blue.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.White;
                                break;
                        }
                        break;
                    #endregion
                    #region Office 2007 Silver
                    case "Office 2007 Silver":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Silver.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Silver.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Office 2007 Black
                    case "Office 2007 Black":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Black.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Office2007Black.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Monochrome
                    case "Monochrome":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Monochrome.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Monochrome.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Vista
                    case "Vista":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Vista.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Vista.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Orange
                    case "Orange":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Orange.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Orange.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Green
                    case "Green":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Green.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Green.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Sandy Brown
                    case "Sandy Brown":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = SandyBrown.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = SandyBrown.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Dark Yellow Green
                    case "Dark Yellow Green":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = DarkYellowGreen.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = DarkYellowGreen.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion
                    #region Navy Blue
                    case "Navy Blue":
                        switch (style)
                        {
                            case CellStyleInfoType.CaptionRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = NavyBlue.GroupCaptionCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                break;
                            case CellStyleInfoType.SummaryRow:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = NavyBlue.ColumnHeaderCell;
                                textRange.CharacterFormat.FontName = "Tahoma";
                                textRange.CharacterFormat.FontSize = 8;
                                textRange.CharacterFormat.TextColor = Color.Black;
                                break;
                        }
                        break;
                    #endregion

                    default:
                        break;
                }
            }
            else
            {
                // With autoformat off, only the background is set, to transparent, as in the other
                // overload.
                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.BackColor = Color.Transparent;
            }
        }
    }
    #endregion

    /// <summary>
    /// Sets border width and, when border styles are exported, the border color: content cells get
    /// the palette's content color, and caption and caption-summary cells get its main color.
    /// </summary>
    protected override void CopyBorders(GridTableCellType style, int rowIdx, int colIdx, IWTable wTable)
    {
        // Set before the flag checks, so every cell passed here gets width 1 even when
        // ExportBorderSytles is false.
        wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.LineWidth = 1;
        if (ExportBorderSytles)
        {
            if (UseAutoformat)
            {

                // An unknown autoformat name, or a cell type that is not listed, keeps the
                // existing border color.
                switch (Autoformat)
                {
                    #region Office 2007 Blue
                    case "Office 2007 Blue":
                        switch (style)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2007Blue.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2007Blue.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion
                    #region Office 2007 Silver
                    // This case and the three after it do not list EmptyCell, so such cells keep
                    // their border color under these autoformats.
                    case "Office 2007 Silver":
                        switch (style)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2007Silver.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2007Silver.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion
                    #region Office 2007 Black
                    case "Office 2007 Black":
                        switch (style)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2007Black.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2007Black.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion
                    #region Vista
                    case "Vista":
                        switch (style)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Vista.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Vista.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion
                    #region Monochrome
                    case "Monochrome":
                        switch (style)
                        {
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Monochrome.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Monochrome.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion
                    #region Office 2003 Blue
                    case "Office 2003 Blue":
                        switch (style)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2003Blue.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2003Blue.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion
                    #region Office 2003 Olive
                    case "Office 2003 Olive":
                        switch (style)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2003Olive.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2003Olive.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion
                    #region Office 2003 Silver
                    case "Office 2003 Silver":
                        switch (style)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2003Silver.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Office2003Silver.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion
                    #region Orange
                    case "Orange":
                        switch (style)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Orange.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Orange.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion
                    #region Green
                    case "Green":
                        switch (style)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Green.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Green.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion
                    #region Sandy Brown
                    case "Sandy Brown":
                        switch (style)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = SandyBrown.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = SandyBrown.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion
                    #region Navy Blue
                    case "Navy Blue":
                        switch (style)
                        {
                            case GridTableCellType.EmptyCell:
                            case GridTableCellType.ColumnHeaderCell:
                            case GridTableCellType.RecordFieldCell:
                            case GridTableCellType.GroupHeaderIndentCell:
                            case GridTableCellType.StackedHeaderCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = NavyBlue.ContentCellBorderColor;
                                break;
                            case GridTableCellType.GroupCaptionCell:
                            case GridTableCellType.GroupCaptionSummaryCell:
                                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = NavyBlue.MainBorderColor;
                                break;
                        }
                        break;
                    #endregion

                    default:
                        break;
                }
            }
            else
            {
                // With autoformat off, the borders keep width 1 but become transparent.
                wTable.Rows[rowIdx].Cells[colIdx].CellFormat.Borders.Color = Color.Transparent;
            }
        }
    }
    /// <summary>
    /// Applies one table option to a row; only the height and row header width options change
    /// anything, and the Idx argument is not read.
    /// </summary>
    protected override void SetTableOptions(TableOptions tableOptions, int Idx, int value, WTableRow row)
    {
        switch (tableOptions)
        {
            // Header visibility and the line width options fall through with no effect.
            case TableOptions.ShowHeaders:
                break;
            case TableOptions.HeaderLineWidth:
                break;
            case TableOptions.RowLineWidth:
                break;
            case TableOptions.ColumnLineWidth:
                break;
            case TableOptions.ColumnHeaderRowHeight:
            case TableOptions.CaptionRowHeight:
                // Column header and caption rows take the same height path as record rows.
                row.Height = value;
                break;
            case TableOptions.RecordRowHeight:
                row.Height = value;
                break;
            case TableOptions.RowHeaderWidth:
                // The row header width is applied to the first cell of the row.
                row.Cells[0].Width = value;
                break;
            default:
                break;
        }
    }
    #endregion
}
