using System;
using System.Collections;
using System.IO;
using System.Web;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Text;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using System.Collections.Generic;
using Syncfusion.Pdf.Exporting;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Shared.Common;

/// <summary>
/// This class contains the methods of the Grid Pdf Export action
/// </summary>
public partial class GridPdfExport : GridExportBase
{
    private string _fileName = "ExportGrid.pdf";
    private bool _exportNestedTable = true;
    private bool _exportboderStyles = true;
    private bool _pdfexportWordWrap = true;
    public event DrawPDFHeaderFooterEventHandler DrawPDFHeader;
    public event DrawPDFHeaderFooterEventHandler DrawPDFFooter;
    public event GridCellExportHandler pdfCellFormatHandler;
    public event OnExportPDFCompleteHandler OnCompletePDFHandler;
    float firstColWidth = 20;
    bool val = false;
    PdfDocument _pdfDocument;
    PdfGrid _pdfGrid;
    bool isFirstRow = true;
    PdfGrid innerGrid;
    PdfGridRow gridRow;
    PdfSection _pdfSection;
    PdfPage _pdfPage;
    PdfFont fontStyle;
    ArrayList indent = new ArrayList();
    ArrayList colCnt = new ArrayList();
    ArrayList ccnt = new ArrayList();
    int columnHeaderIdx;
    GridGroupingControl _gridGroupingControl;
    PdfVersion _pdfVersion;
    PdfMargins margins;
    private ConverterOptionsExt _converterOptions;
    private object _useAutoformat;
    private int _rangeStartInx;
    private int _rangeEndInx;
    private int _colCnt;
    private bool _isNested = false;
    private bool _isMultiRow = false;
    private int _colCount = 0;
    private bool _showHeader = false;
    private bool _showFooter = false;
    int vNestedCount = 0;
    int capCount = 0;
    int summaryCount = 0;
    private int headerHeight = 0;
    private int footerHeight = 0;
    private int curCatpionIdx = 0;
    private SaveIn _type;
    int colCount;
    int groupIndent;
    int addval;

    /// <summary>
    /// Constructor for white paper assignments
    /// </summary>
    public GridPdfExport(GridGroupingControl GridContainer)
    {
        _gridGroupingControl = GridContainer;
        _colCount = _gridGroupingControl.TableDescriptor.VisibleColumns.Count;
    }
    /// <summary>
    /// Constructor for white paper assignments
    /// </summary>
    /// <param name="GridContainer">Grid object to export</param>
    /// <param name="fileName">File name to be saved</param>
    public GridPdfExport(GridGroupingControl GridContainer, string fileName, ConverterOptionsExt ConverterOptionsExt)
        : this(GridContainer)
    {
        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
    }
    public GridPdfExport(GridGroupingControl GridContainer, string fileName, SaveIn savetype)
        : this(GridContainer)
    {
        _fileName = fileName;
        _type = savetype;
    }
    /// <summary>
    /// Constructor for white paper assignments
    /// </summary>
    /// <param name="GridContainer">Grid object to export</param>
    /// <param name="fileName">File name to be saved</param>
    public GridPdfExport(GridGroupingControl GridContainer, string fileName, ConverterOptionsExt ConverterOptionsExt, int rangeStartIndex, int rangeEndIndex)
        : this(GridContainer)
    {
        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
        _rangeStartInx = rangeStartIndex;
        _rangeEndInx = rangeEndIndex;
    }

    /// <summary>
    /// Constructor for white paper assignments
    /// </summary>
    /// <param name="GridContainer">Grid object to export</param>
    /// <param name="fileName">File name to be saved</param>
    public GridPdfExport(GridGroupingControl GridContainer, string fileName, ConverterOptionsExt ConverterOptionsExt, PdfVersion pdfVersion)
        : this(GridContainer)
    {
        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
        _pdfVersion = pdfVersion;
    }

    /// <summary>
    /// Constructor for white paper assignments
    /// </summary>
    /// <param name="GridContainer">Grid object to export</param>
    /// <param name="fileName">File name to be saved</param>
    /// <param name="ColCount">The count of columns to be exported</param>
    public GridPdfExport(GridGroupingControl GridContainer, string fileName, ConverterOptionsExt ConverterOptionsExt, int ColCount)
        : this(GridContainer, fileName, ConverterOptionsExt)
    {
        _fileName = fileName;
        _converterOptions = ConverterOptionsExt;
        // The count may not be more than the visible columns. GridExport later overwrites
        // _colCount with CCount, though.
        if (ColCount > _gridGroupingControl.TableDescriptor.VisibleColumns.Count)
        {
            throw new ArgumentOutOfRangeException("Cannot set column count, since it is bigger than the original visible columns collection");
        }
        _colCount = ColCount;
    }

    /// <summary>
    /// This method is used to draw the text as either header and footer using the custom content.
    /// </summary>
    /// <param name="e">The e.</param>
    protected virtual void OnDrawPDFHeader(PDFHeaderFooterEventArgs e)
    {
        if (DrawPDFHeader != null)
            DrawPDFHeader(this, e);
    }

    /// <summary>
    /// This method is used to draw the text as either header and footer using the custom content.
    /// </summary>
    /// <param name="e">The e.</param>
    protected virtual void OnDrawPDFFooter(PDFHeaderFooterEventArgs e)
    {
        if (DrawPDFFooter != null)
            DrawPDFFooter(this, e);
    }

    protected virtual void OnFormatPdfCell(ExportingToPdfEventArgs e)
    {
        if (pdfCellFormatHandler != null)
        {
            pdfCellFormatHandler(this, e);
        }
    }

    protected virtual void OnCompletePDFExport(OnExportPDFEventArgs e)
    {
        if (OnCompletePDFHandler != null)
        {
            OnCompletePDFHandler(this, e);
        }
    }

    /// <summary>
    /// Gets the grid grouping control.
    /// </summary>
    /// <value>The grid grouping control.</value>
    public GridGroupingControl GridGroupingControl
    {
        get { return _gridGroupingControl; }
    }

    /// <summary>
    /// Gets the page info.
    /// </summary>
    /// <value>The page info.</value>
    public PageInfoCollection PageInfo
    {
        get { return _gridGroupingControl.pic; }
    }

    /// <summary>
    /// Gets the file name of the pdf file to be saved.
    /// </summary>
    /// <value>The name of the file.</value>
    public string FileName
    {
        get { return _fileName; }
    }
    /// <summary>
    /// PDF Version of this document
    /// </summary>		
    public PdfVersion PdfVersion
    {
        get { return _pdfVersion; }
        set { _pdfVersion = value; }
    }
    /// <summary>
    /// Sets a value indicating the margines of the pdf page
    /// </summary>
    public PdfMargins Margins
    {
        get { return margins; }
        set { margins = value; }
    }
    /// <summary>
    /// Gets the converter options ext.
    /// </summary>
    /// <value>The converter options ext.</value>
    public ConverterOptionsExt ConverterOptionsExt
    {
        get { return _converterOptions; }
    }
    /// <summary>
    /// Gets the autoformat.
    /// </summary>
    /// <value>The autoformat.</value>
    public string Autoformat
    {
        get
        {
            if (_gridGroupingControl != null)
            {
                IAutoFormat igrid = (IAutoFormat)_gridGroupingControl;
                return igrid.AutoFormat;
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// Gets or sets a value indicating whether [use autoformat].
    /// </summary>
    /// <value><c>true</c> if [use autoformat]; otherwise, <c>false</c>.</value>
    public bool UseAutoformat
    {
        get
        {
            // When no value was set, autoformat counts as on unless the grid's AutoFormat is
            // "None".
            if (_useAutoformat == null && _gridGroupingControl != null)
            {
                IAutoFormat igrid = (IAutoFormat)_gridGroupingControl;
                return igrid.AutoFormat != "None";
            }
            else
            {
                if (_useAutoformat != null)
                    return (bool)_useAutoformat;
                else
                    return false;
            }
        }
        set
        {
            _useAutoformat = value;
        }
    }

    /// <summary>
    /// Gets the export range start index.
    /// </summary>
    /// <value>The export range start index.</value>
    private int RangeStartIndex
    {
        get { return _rangeStartInx; }
    }

    /// <summary>
    /// Gets the export range end index.
    /// </summary>
    /// <value>The export range end index.</value>
    private int RangeEndIndex
    {
        get { return _rangeEndInx; }
    }

    /// <summary>
    /// Gets or sets the c count.
    /// </summary>
    /// <value>The c count.</value>
    public int CCount
    {
        get { return _colCnt; }
        set { _colCnt = value; }
    }
    /// <summary>
    /// Gets or sets a value indicating whether this instance is nested.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is nested; otherwise, <c>false</c>.
    /// </value>
    protected bool IsNested
    {
        get
        {
            return _isNested;
        }
        set
        {
            _isNested = value;
        }
    }
    /// <summary>
    /// Gets or sets a value indicating whether this instance is multi row.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is multi row; otherwise, <c>false</c>.
    /// </value>
    protected bool IsMultiRow
    {
        get
        {
            return _isMultiRow;
        }
        set
        {
            _isMultiRow = value;
        }
    }
    /// <summary>
    /// Gets the col count.
    /// </summary>
    /// <value>The col count.</value>
    public int ColCount
    {
        get { return _colCount; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [export nested table].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [export nested table]; otherwise, <c>false</c>.
    /// </value>
    public bool ExportNestedTable
    {
        get { return _exportNestedTable; }
        set { _exportNestedTable = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [export boder sytles].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [export boder sytles]; otherwise, <c>false</c>.
    /// </value>
    public bool ExportBorderSytles
    {
        get { return _exportboderStyles; }
        set { _exportboderStyles = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [enable Pdfexport WordWrap].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [enable Pdfexport WordWrap]; otherwise, <c>false</c>.
    /// </value>
    public bool PdfExportWordWrap
    {
        get { return _pdfexportWordWrap; }
        set { _pdfexportWordWrap = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show header].
    /// </summary>
    /// <value><c>true</c> if [show header]; otherwise, <c>false</c>.</value>
    public bool ShowHeader
    {
        get
        {
            return _showHeader;
        }

        set
        {
            _showHeader = value;
            // Turning the header on keeps any height already set and only defaults to 50 when none
            // was set; turning it off resets the height to 0, so a later HeaderHeight call is
            // needed to bring back a custom value.
            if (_showHeader)
            {
                if (headerHeight == 0)
                    headerHeight = 50;
            }
            else
                headerHeight = 0;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show footer].
    /// </summary>
    /// <value><c>true</c> if [show footer]; otherwise, <c>false</c>.</value>
    public bool ShowFooter
    {
        get
        {
            return _showFooter;
        }

        set
        {
            _showFooter = value;
            // The footer follows the same rule as the header, with a default of 50 points.
            if (_showFooter)
            {
                if (footerHeight == 0)
                    footerHeight = 50;
            }
            else
                footerHeight = 0;
        }
    }
    /// <summary>
    /// Determines Pdf header height.
    /// </summary>
    public int HeaderHeight
    {
        get { return headerHeight; }
        set
        {
            headerHeight = value;
        }
    }

    /// <summary>
    ///  Determines Pdf footer height
    /// </summary>
    public int FooterHeight
    {
        get { return footerHeight; }
        set
        {
            footerHeight = value;
        }
    }

    public SaveIn Type
    {
        get
        {
            return _type;
        }
    }
    /// <summary>
    /// Draws the PDF header and footer.
    /// </summary>
    /// <param name="pdfDocument">The PDF DOC ref.</param>
    protected void DrawHeaderFooter(PdfDocument pdfDocument, bool top, bool bottom)
    {
        RectangleF rect;
        // Only the first page's client width is read, so all pages are taken to have the same
        // width.
        float width = pdfDocument.Pages[0].GetClientSize().Width;
        if (top && headerHeight > 0)
        {
            rect = new RectangleF(0, 0, width, headerHeight);
            //Create PDF template element
            PdfPageTemplateElement header = new PdfPageTemplateElement(rect);
            //Draw custom header
            OnDrawPDFHeader(new PDFHeaderFooterEventArgs(header));
            //Add header to the document
            pdfDocument.Template.Top = header;
        }

        if (bottom && footerHeight > 0)
        {
            rect = new RectangleF(0, 0, width, footerHeight);
            //Create PDF template element
            PdfPageTemplateElement footer = new PdfPageTemplateElement(rect);
            //Draw custom footer
            OnDrawPDFFooter(new PDFHeaderFooterEventArgs(footer));
            //Add footer to the document
            pdfDocument.Template.Bottom = footer;
        }
    }

    /// <summary>
    /// Exports the DataGrid to pdf document.
    /// </summary>
    private void GeneratePdfDocument()
    {
        _pdfDocument = new PdfDocument();
        // The page is made 1000 points wide so that wide grids fit; columns that do not fit go
        // onto the next page because of the overflow setting used at save time.
        _pdfDocument.PageSettings.Width = 1000;
        _pdfSection = _pdfDocument.Sections.Add();
        margins = new PdfMargins();
        _pdfPage = _pdfSection.Pages.Add();
        // Headers and footers are attached to the document template before any rows are drawn, so
        // they show on every page, including pages added by overflow.
        DrawHeaderFooter(_pdfDocument, this.ShowHeader, this.ShowFooter);
        _pdfGrid = new PdfGrid();
    }
    /// <summary>
    /// Saves the PDF document.
    /// </summary>
    private void SavePdfDocument()
    {
        _pdfDocument.PageSettings.Margins.Top = 20;
        // This throws if the grid has no columns, which GridExport always prevents by adding them
        // first.
        _pdfGrid.Columns[0].Width = firstColWidth;
        // When word wrap is off, each column takes the width of its longest text value. The
        // candidate is chosen by character count first, and only then measured.
        if (!PdfExportWordWrap)
        {
            for (int j = 0; j < _pdfGrid.Columns.Count; j++)
            {
                float width = 0;
                string value = "";
                for (int k = 0; k < _pdfGrid.Rows.Count; k++)
                {
                    // Cells that span the whole grid, such as captions, are left out so they don't
                    // widen a single column.
                    if (_pdfGrid.Rows[k].Cells[j].ColumnSpan != _pdfGrid.Columns.Count)
                    {
                        if (_pdfGrid.Rows[k].Cells[j].Value != null)
                        {
                            if (_pdfGrid.Rows[k].Cells[j].Value.ToString().Length > value.Length)
                            {
                                value = _pdfGrid.Rows[k].Cells[j].Value.ToString();
                                float cellWidth;
                                // Without an autoformat the cell's own width is used; otherwise
                                // the text is measured with the cell font.
                                if (this.Autoformat == "None")
                                {
                                    cellWidth = _pdfGrid.Rows[k].Cells[j].Width;
                                }
                                else
                                {

                                    SizeF sizeF = _pdfGrid.Rows[k].Cells[j].Style.Font.MeasureString(_pdfGrid.Rows[k].Cells[j].Value.ToString());
                                    cellWidth = sizeF.Width;
                                }
                                width = cellWidth > width ? cellWidth : width;
                            }
                        }

                    }
                }
                if (width != 0)
                {
                    // Three points of padding are added; columns with no text keep their width.
                    _pdfGrid.Columns[j].Width = width + 3;
                }
            }
        }
        _pdfGrid.Style.AllowHorizontalOverflow = true;
        _pdfGrid.Style.HorizontalOverflowType = PdfHorizontalOverflowType.NextPage;
        _pdfGrid.Draw(_pdfPage, new RectangleF(0, 0, _pdfPage.GetClientSize().Width, _pdfPage.GetClientSize().Height));
        if (Type == SaveIn.Server)
            _pdfDocument.Save(FileName);
        else
            _pdfDocument.Save(FileName, HttpContext.Current.Response, HttpReadType.Save);
        _pdfDocument.Close();

    }

    /// <summary>
    /// Exports the specified list.
    /// </summary>
    public virtual void Export()
    {
        GeneratePdfDocument();
        GridExport();
        // The completion handler runs after the grid is built but before it is drawn and saved, so
        // handlers can still change the document.
        OnExportPDFEventArgs e = new OnExportPDFEventArgs(_pdfDocument);
        OnCompletePDFExport(e);
        SavePdfDocument();
    }

    /// <summary>
    /// Grids the export.
    /// </summary>
    private void GridExport()
    {
        GridTable gridGroupTable = _gridGroupingControl.Table;
        ChildTable childTable = _gridGroupingControl.Table.TopLevelGroup;
        int groupIndex = 1;
        GetColCount();
        _colCount = CCount;
        // One more column than the visible columns is added; column 0 is the indent column, whose
        // width SavePdfDocument sets to firstColWidth.
        _pdfGrid.Columns.Add(gridGroupTable.TableDescriptor.VisibleColumns.Count + 1);
        IterateElements(childTable, ref groupIndex);
    }


    private void GetColCount()
    {
        int recCount = _gridGroupingControl.Table.Records.Count;
        int groupCount = _gridGroupingControl.TableDescriptor.GroupedColumns.Count;
        int relCount = _gridGroupingControl.TableDescriptor.Relations.Count;
        CCount = _gridGroupingControl.TableDescriptor.VisibleColumns.Count;
        GridTable gd = _gridGroupingControl.Table;

        if (gd.RelatedTables.Count > 0)
        {
            int nGCount = gd.RelatedTables[0].TableDescriptor.GroupedColumns.Count;
        }


        if (relCount > 0)
        {
            RelationDescriptor relType = _gridGroupingControl.Table.TableDescriptor.Relations[0];
            // Only non-inner-join relations are exported as nested tables, and both grouping
            // branches compute the count the same way.
            if (relType.RelationKind != RelationKind.InnerJoin)
            {
                IsNested = true;
                if (groupCount > 0)
                {
                    ColumnCount(gd);
                    int cCount = AddColCount();
                    CCount = cCount;
                }
                else
                {
                    ColumnCount(gd);
                    int cCount = AddColCount();
                    CCount = cCount;
                }
            }
        }
        else
        {
            if (_gridGroupingControl.TableDescriptor.RowsPerRecord > 1)
            {
                GridColumnDescriptor[,] colDesc = _gridGroupingControl.TableDescriptor.RecordRowColumns;
                // With several rows per record, the width is the number of columns in the record
                // row layout, which is the second dimension plus one.
                CCount = colDesc.GetUpperBound(1) + 1;
            }
            else if (groupCount > 0)
            {
                CCount = CCount;
            }

        }
    }

    protected void ColumnCount(GridTable gd)
    {
        int recCount = gd.Records.Count;
        if (recCount == 0)
            return;

        // This reads the first nested table of the first record, so a table with no relations
        // throws here; a table with no records adds no level. Each level adds one to the indent
        // and records its parent's column count.
        NestedTable nested = gd.Records[0].NestedTables[0];
        ChildTable cTable = nested.ChildTable;

        groupIndent += 1;
        indent.Add(groupIndent);

        colCount = ((GridChildTable)cTable).ParentTable.ParentTableDescriptor.Columns.Count;

        colCnt.Add(colCount);

        // The recursion goes one level deeper only while the first record of the child table has
        // nested tables.
        if (cTable.Records.Count > 0 && cTable.Records[0].NestedTables.Count > 0)
        {
            ColumnCount(cTable);
        }

    }

    protected void ColumnCount(ChildTable gd)
    {
        int recCount = gd.Records.Count;
        NestedTable nested = gd.Records[0].NestedTables[0];
        ChildTable cTable = nested.ChildTable;

        groupIndent += 1;
        indent.Add(groupIndent);

        colCount = ((GridChildTable)cTable).ParentTable.ParentTableDescriptor.Columns.Count;

        colCnt.Add(colCount);

        // As in the GridTable overload, the record count is checked first.
        if (cTable.Records.Count > 0 && cTable.Records[0].NestedTables.Count > 0)
        {
            ColumnCount(cTable);
        }
    }

    protected int AddColCount()
    {
        for (int i = 0; i < indent.Count; i++)
        {
            // Each nesting level needs its indent plus its column count. The largest sum becomes
            // the column count; for example, with an indent of 2 and 5 columns, the count is 7.
            addval = Convert.ToInt32(indent[i]) + Convert.ToInt32(colCnt[i]);
            ccnt.Add(addval);
        }
        // The list is sorted so the last entry is the largest. If no level was added, the current
        // column count is kept.
        if (ccnt.Count == 0)
            return CCount;
        ccnt.Sort();
        return Convert.ToInt32(ccnt[ccnt.Count - 1]);
    }
    /// <summary>
    /// Iterates the elements.
    /// </summary>
    /// <param name="childTable">The child table.</param>
    /// <param name="groupIdx">Index of the group.</param>
    private void IterateElements(ChildTable childTable, ref int groupIdx)
    {
        IEnumerable displayElemts;


        if (this.ConverterOptionsExt == ConverterOptionsExt.Custom)
        {
            displayElemts = ExportRange(childTable, RangeStartIndex, RangeEndIndex);
        }
        else if (this.ConverterOptionsExt == ConverterOptionsExt.Visible && _gridGroupingControl.PageSize != 0)
        {
            displayElemts = VisibleContent(childTable);
        }
        else
            displayElemts = childTable.Elements;


        IEnumerator enumerator = displayElemts.GetEnumerator();

        if (_gridGroupingControl.TableDescriptor.RowsPerRecord > 1)
        {
            // With several rows per record, one shared row is added here before the loop.
            gridRow = _pdfGrid.Rows.Add();
            while (enumerator.MoveNext())
            {
                Element rowElem = (Element)enumerator.Current;
                string kind = rowElem.Kind.ToString();
                // The kind is compared by its name, so a renamed enum member would quietly change
                // which path is taken.
                if (kind == "Empty" || kind == "Caption")
                {
                    IterateItems(childTable.ParentTable, rowElem, ref groupIdx);
                }
                else
                {
                    // With several rows per record, a non-caption element is skipped and the
                    // element after it is exported. Of each pair only the second element is used,
                    // and if MoveNext returns false here the loop ends.
                    if (!enumerator.MoveNext())
                        break;
                    rowElem = (Element)enumerator.Current;
                    IterateItems(childTable.ParentTable, rowElem, ref groupIdx);
                }
            }
        }
        else
        {
            while (enumerator.MoveNext())
            {
                Element rowElem = (Element)enumerator.Current;
                string kind = rowElem.Kind.ToString();
                // Empty elements are dropped here; in the multi-row path above they are passed to
                // IterateItems instead.
                if (kind != "Empty")
                {
                    IterateItems(childTable.ParentTable, rowElem, ref groupIdx);
                }
            }
        }
    }

    public IEnumerable ExportRange(ChildTable cTable, int startIdx, int EndIdx)
    {
        int exCount = 0;
        vNestedCount = 0;
        IEnumerator en = cTable.DisplayElements.GetEnumerator();
        List<Element> renderList = new List<Element>();
        // The table caption is put in front of the range. If the table is itself a caption,
        // nothing is added here.
        if (!cTable.IsCaption())
            renderList.Add(cTable.DisplayElements[cTable.DisplayElements.IndexOf(cTable.Caption)]);
        // This loop counts the leading rows that are not records and stops at the first group
        // caption or stacked header row, which is also exported. The second loop goes on with the
        // same enumerator from that point.
        while (en.MoveNext())
        {
            Element el = (Element)en.Current;
            if (el.Kind == DisplayElementKind.Caption || el.Kind == DisplayElementKind.Summary || el.Kind == DisplayElementKind.StackedHeaderRow || el.Kind == DisplayElementKind.GroupCaption)
            {
                exCount++;
            }
            if (el.Kind == DisplayElementKind.Record)
            {
                Record rec = Element.GetRecord(el);
                // This reads NestedTables[0] of every record it passes, so a record with no nested
                // table would throw here.
                int nestedCount = rec.NestedTables[0].ChildTable.Elements.Count;
            }

            if (el.Kind == DisplayElementKind.GroupCaption)
            {
                renderList.Add(el);
                columnHeaderIdx = cTable.DisplayElements.IndexOf(el);
                break;
            }
            if (el.Kind == DisplayElementKind.StackedHeaderRow)
            {
                renderList.Add(el);
                break;
            }
        }
        while (en.MoveNext())
        {
            Element el = (Element)en.Current;
            if (el.Kind == DisplayElementKind.Record)
            {
                Record rec = Element.GetRecord(el);
                if (rec.IsExpanded && rec.NestedTables.Count > 0)
                {
                    // This total is kept in a field and is reset at the start of each call.
                    vNestedCount += rec.NestedTables[0].ChildTable.Elements.Count;
                }
            }
        }
        if (startIdx < 1)
            startIdx++;
        // The start index is 1-based: a value below 1 is raised by one, so 0 stays at the top of
        // the display elements and 1 becomes 0, and the count of caption, summary, stacked-header
        // and group-caption rows is then added to skip them. For example, with start 3 and two
        // such rows, the loop begins at display element 3 - 1 + 2 = 4.
        startIdx = startIdx == 0 ? startIdx + exCount : startIdx - 1 + exCount;

        // The end is made exclusive and pushed past the leading non-record rows and past the rows
        // of expanded nested tables, so a range of 10 records with two header rows and five nested
        // rows reads display elements up to index 17.
        EndIdx = EndIdx + exCount + vNestedCount;
        for (int i = startIdx; i < EndIdx && i < cTable.DisplayElements.Count; i++)
        {
            Element el = cTable.DisplayElements[i];
            renderList.Add(el);
        }
        return renderList;
    }

    public IEnumerable VisibleContent(ChildTable childTable)
    {
        List<Element> renderList = new List<Element>();
        IEnumerator en = childTable.DisplayElements.GetEnumerator();
        // From page 2 on, the caption, stacked headers and first column header row are added again
        // so that every exported page has its headers. The search stops at the first group
        // caption.
        if (_gridGroupingControl.CurrentPage > 1)
        {
            while (en.MoveNext())
            {
                Element el = (Element)en.Current;
                if (el.Kind == DisplayElementKind.Caption)
                {
                    if (childTable.ShouldShowCaption())
                        renderList.Add(el);
                }
                else if (el.Kind == DisplayElementKind.StackedHeaderRow)
                {
                    renderList.Add(el);
                }
                else if (el.Kind == DisplayElementKind.GroupCaption)
                {
                    renderList.Add(el);
                    break;
                }
            }
        }
        // TopRow and BottomRow both count as part of the page, and blank display elements are
        // dropped.
        for (int i = PageInfo.VisiblePage.TopRow; i <= PageInfo.VisiblePage.BottomRow; i++)
        {
            Element el = childTable.DisplayElements[i];
            if (el.Kind != DisplayElementKind.Blank)
                renderList.Add(el);
        }
        return renderList;
    }

    /// <summary>
    /// Iterates the items.
    /// </summary>
    /// <param name="table">The table.</param>
    /// <param name="rowElem">The row elem.</param>
    /// <param name="groupIdx">Index of the group.</param>
    private void IterateItems(GridTable table, Element rowElem, ref int groupIdx)
    {
        switch (rowElem.Kind)
        {
            case DisplayElementKind.ChildTable:
                GridNestedTable ngTable = (GridNestedTable)rowElem;
                IterateElements(ngTable.ChildTable, ref groupIdx);

                break;
            case DisplayElementKind.Caption:

                // With the top-level caption hidden and no grouping, captions are never exported.
                if (!_gridGroupingControl.TopLevelGroupOptions.ShowCaption && table.ParentTableDescriptor.GroupedColumns.Count == 0)
                {
                    return;
                }
                // With the top-level caption hidden but grouping on, only the first caption met is
                // skipped; the val flag stays set for the rest of this export.
                if (!_gridGroupingControl.TopLevelGroupOptions.ShowCaption && !val)
                {
                    val = true;
                    break;
                }
                ProcessCaption((GridCaptionRow)rowElem, table, groupIdx);
                break;
            case DisplayElementKind.StackedHeaderRow:
                ProcessStackedHeader(rowElem, table, groupIdx);
                break;
            case DisplayElementKind.GroupCaption:
                // Each column header row starts a new block, so the first-row state is reset
                // before the headers are processed.
                isFirstRow = true;
                ProcessColumnHeader(rowElem, table, groupIdx);
                break;
            case DisplayElementKind.Record:
                ProcessRecordRow(rowElem, (RecordRow)rowElem, table, ref groupIdx);
                break;
            case DisplayElementKind.GroupSummary:
                ProcessSummaryRow((GridSummaryRow)rowElem, table, ref groupIdx);
                break;

        }

    }
}
