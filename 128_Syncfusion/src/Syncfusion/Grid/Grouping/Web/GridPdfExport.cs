/*
 * Copies a grid cell's look onto one cell of a PDF grid row during PDF export of a grouping grid,
 * by overriding CopyStyles from GridExportBase. Nothing happens unless UseAutoformat is set. In
 * that case the Autoformat string picks one of fourteen named theme branches or the default
 * branch. Every branch gives the target cell a bold 8-point Tahoma font and black text. If a
 * source style is passed, the branch then uses the cell's TableCellType to choose a background
 * colour, a left/middle alignment and, for some dark themes, white text. The method writes only to
 * row.Cells[colIdx] and to the fontStyle member, which is replaced on every call that reaches a
 * branch.
 */
namespace Syncfusion.Grid.Grouping.Web
{
    using System.Drawing;
    using Syncfusion.Grouping;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping;
      
    using Syncfusion.Pdf;
    using Syncfusion.Pdf.Graphics;
    using Syncfusion.Pdf.Grid;
        
    /// <summary>
    /// Describes Exporting the data as Pdf document.
    /// </summary>
    public partial class GridPdfExport : GridExportBase
    {
        /// <summary>
        /// Method to copy the grid table cell styles to PDF grid style.
        /// </summary>
        protected override void CopyStyles(GridTableCellStyleInfo style, int colIdx, PdfGridRow row)
        {
            // When UseAutoformat is false the method returns without touching row. The PDF cell
            // then keeps whatever font, brushes and string format it already had, so all theme
            // styling below depends on this flag. colIdx must index an existing cell of row in
            // every branch.
            if (UseAutoformat)
            {
                // Autoformat is matched by exact, case-sensitive string comparison. A spelling
                // such as "office 2007 blue", a name with extra spaces, or a null Autoformat
                // reaches the default branch rather than a named theme.
                switch (Autoformat)
                {
                    #region Office 2007 Blue
                    // Office 2007 Blue is the only theme that also handles AnyHeaderCell and lists
                    // AnyIndentCell and AnyPreviewCell explicitly. Its palette class,
                    // Office2007Blue, is also reused by the "None" and default branches further
                    // down.
                    case "Office 2007 Blue":
                        // Each call builds a new font object and stores it in the fontStyle member
                        // before giving it to the cell. The member therefore holds the font of the
                        // most recently styled cell, and every branch passes true as the second
                        // constructor argument.
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;

                        // Black text is set before the null check, so a cell without a source
                        // style still gets dark text over its unchanged background.
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // Without a source style there is no cell type to inspect. This break
                        // leaves the outer theme switch, so the cell gets only the font and black
                        // text.
                        if (style == null) break;

                        // The background depends on the cell type, not on colIdx. For example, a
                        // RecordFieldCell in any column gets Office2007Blue.RecordFieldCell as its
                        // background, keeps black text, and keeps its existing string format.
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            // AnyHeaderCell gets the header background, but unlike the specific
                            // header types below it keeps whatever string format the cell already
                            // had.
                            case GridTableCellType.AnyHeaderCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                break;

                            // Record cells receive only a background here. The PDF cell's
                            // alignment is left as it was, so data columns keep their own
                            // horizontal alignment.
                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.RecordFieldCell);
                                break;

                            // Alternate rows are told apart only by the cell type carried in
                            // style. This method keeps no row counter, so banding depends entirely
                            // on the caller passing the right style.
                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.AlternateRecordFieldCell);
                                break;
                            // EmptyCell is painted like a column header, left-aligned and
                            // vertically centred, so empty cells in the header band match the
                            // headers next to them.
                            case GridTableCellType.EmptyCell:
                                // Each assignment creates a new PdfStringFormat and a new
                                // PdfSolidBrush, so the cells styled here hold separate format and
                                // brush objects.
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                break;
                            // Column headers get left/middle alignment, replacing any alignment
                            // already on the cell, plus the theme's header background.
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                break;
                            // The top-left corner cell gets the same header colour and alignment
                            // as the column headers.
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                break;

                            // Stacked header cells share the column-header look. In this theme
                            // every header-like type maps to the single ColumnHeaderCell colour.
                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                break;
                            // These three types are listed without any action, so they end up like
                            // any unlisted type: Tahoma font and black text, with no background
                            // and no alignment change.
                            case GridTableCellType.AnyIndentCell: break;
                            case GridTableCellType.RowHeaderCell: break;
                            case GridTableCellType.AnyPreviewCell: break;
                            
                        }
                        // Each theme case must end with its own break, because C# does not allow
                        // falling through into the next case label.
                        break;
                    #endregion Office 2007 Blue

                    #region Office 2007 Black
                    // Office 2007 Black differs from the lighter themes by giving header-like
                    // cells white text on the header colour. Record rows keep the black text set
                    // at the start of the case.
                    case "Office 2007 Black":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // As in every theme, a null style stops here after the font and black text
                        // are applied.
                        if (style == null) break;

                        // This theme has no AnyHeaderCell case, so a cell of that type gets
                        // neither a background nor an alignment change here.
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            // Record cells use Office2007Black.RecordFieldCell as their background
                            // and keep black text.
                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Black.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Black.AlternateRecordFieldCell);
                                break;
                            // For EmptyCell the text brush is set before the background. The two
                            // lines write separate properties, so their order does not change the
                            // result.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                // This white brush overrides the black one assigned at the top of
                                // the case.
                                row.Cells[colIdx].Style.TextBrush = PdfBrushes.White;
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Black.ColumnHeaderCell);
                                break;
                            // Worked case: a ColumnHeaderCell under "Office 2007 Black" ends with
                            // bold 8-point Tahoma, left/middle alignment, an
                            // Office2007Black.ColumnHeaderCell background, and white text in place
                            // of the earlier black.
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Black.ColumnHeaderCell);
                                row.Cells[colIdx].Style.TextBrush = PdfBrushes.White;
                                break;
                            // The top-left header is handled like a column header, including the
                            // switch to white text.
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Black.ColumnHeaderCell);
                                row.Cells[colIdx].Style.TextBrush = PdfBrushes.White;
                                break;

                            // Stacked headers also get white text, so every header-like type in
                            // this theme reads light on the header colour.
                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.TextBrush = PdfBrushes.White;
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Black.ColumnHeaderCell);
                                break;
                            
                            // RowHeaderCell is named but given nothing, so it keeps black text and
                            // no background even in this dark theme.
                            case GridTableCellType.RowHeaderCell: break;

                            
                        }
                        break;
                    #endregion Office 2007 Black

                    #region Office 2007 Silver
                    // Office 2007 Silver follows the same pattern as Office 2007 Blue without the
                    // AnyHeaderCell case. All of its header-like types keep black text.
                    case "Office 2007 Silver":

                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;

                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // A null style leaves the Silver cell with font and black text only.
                        if (style == null) break;

                        // Only record, alternate, empty and header types are styled; any other
                        // cell type falls out of this switch unchanged.
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Silver.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Silver.AlternateRecordFieldCell);
                                break;

                            // EmptyCell takes the Silver header colour and left/middle alignment,
                            // matching the column headers beside it.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Silver.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Silver.ColumnHeaderCell);

                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Silver.ColumnHeaderCell);
                                break;

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Silver.ColumnHeaderCell);
                                break;
                            // Row headers are left without a Silver background.
                            case GridTableCellType.RowHeaderCell: break;
                        }

                        break;
                    #endregion Office 2007 Silver

                    #region Office 2003 Blue
                    // Office 2003 Blue uses its own palette class but the same type-to-colour
                    // mapping as Office 2007 Silver.
                    case "Office 2003 Blue":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;

                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // A missing style skips all Office 2003 Blue colours.
                        if (style == null) break;

                        // Record cells get a background only, while the four header-like types
                        // also get left/middle alignment.
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Blue.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Blue.AlternateRecordFieldCell);
                                break;
                            // Empty cells share the Office 2003 Blue header colour rather than the
                            // record colour.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Blue.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Blue.ColumnHeaderCell);
                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Blue.ColumnHeaderCell);
                                break;

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Blue.ColumnHeaderCell);
                                break;
                            
                            // RowHeaderCell gets no Office 2003 Blue treatment beyond the common
                            // font and black text.
                            case GridTableCellType.RowHeaderCell: break;

                           
                        }

                        break;
                    #endregion Office 2003 Blue

                    #region Office 2003 Olive
                    // Office 2003 Olive mirrors the Office 2003 Blue mapping, drawing its colours
                    // from the Office2003Olive palette.
                    case "Office 2003 Olive":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // If style is null, no Olive colour or alignment is applied.
                        if (style == null) break;

                        // Unlisted cell types, such as AnyIndentCell here, get no Olive background
                        // because this switch has no case for them.
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Olive.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Olive.AlternateRecordFieldCell);
                                break;

                            // Empty cells are styled as headers in Olive as well.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Olive.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Olive.ColumnHeaderCell);
                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Olive.ColumnHeaderCell);
                                break;

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Olive.ColumnHeaderCell);
                                break;
                            // Row headers keep no Olive background.
                            case GridTableCellType.RowHeaderCell: break;
                        }
                        break;
                    #endregion Office 2003 Olive

                    #region Office 2003 Silver
                    // Office 2003 Silver repeats the same mapping with the Office2003Silver
                    // palette. Header text stays black, unlike Office 2007 Black and Monochrome.
                    case "Office 2003 Silver":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // With a null style the Office 2003 Silver branch stops after the font and
                        // text colour.
                        if (style == null) break;

                        switch (style.TableCellIdentity.TableCellType)
                        {

                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Silver.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Silver.AlternateRecordFieldCell);
                                break;

                            // EmptyCell borrows the Office 2003 Silver header colour and
                            // left/middle alignment.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Silver.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Silver.ColumnHeaderCell);
                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Silver.ColumnHeaderCell);
                                break;

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Silver.ColumnHeaderCell);
                                break;
                            case GridTableCellType.RowHeaderCell: break;
                        }
                        break;
                    #endregion Office 2003 Silver

                    #region Monochrome
                    // Monochrome behaves like Office 2007 Black: header-like cells get white text
                    // on Monochrome.ColumnHeaderCell, while record rows stay black on their own
                    // colours.
                    case "Monochrome":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // A null style leaves Monochrome cells with black text and no background.
                        if (style == null) break;
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            // Monochrome record cells keep black text over
                            // Monochrome.RecordFieldCell.
                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Monochrome.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Monochrome.AlternateRecordFieldCell);
                                break;
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                // White replaces the black brush assigned above for empty
                                // header-band cells.
                                row.Cells[colIdx].Style.TextBrush = PdfBrushes.White;
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Monochrome.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                // Column headers in Monochrome also switch to white text, so
                                // header text is light on the header colour.
                                row.Cells[colIdx].Style.TextBrush = PdfBrushes.White;
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Monochrome.ColumnHeaderCell);
                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                // The corner cell follows the same white-on-header rule as the
                                // column headers.
                                row.Cells[colIdx].Style.TextBrush = PdfBrushes.White;
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Monochrome.ColumnHeaderCell);
                                break;
                                

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                // Stacked headers in Monochrome use white text as well.
                                row.Cells[colIdx].Style.TextBrush = PdfBrushes.White;
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Monochrome.ColumnHeaderCell);
                                break;
                            // Row headers in Monochrome keep black text and no background.
                            case GridTableCellType.RowHeaderCell: break;

                            
                        }
                        break;
                    #endregion Monochrome

                    #region Vista
                    // Vista uses the common mapping with the Vista palette: record colours for
                    // data rows, and the header colour plus left/middle alignment for the four
                    // header-like types.
                    case "Vista":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // No source style means no Vista colours are applied.
                        if (style == null) break;
                        switch (style.TableCellIdentity.TableCellType)
                        {

                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Vista.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Vista.AlternateRecordFieldCell);
                                break;

                            // Empty cells take the Vista header colour.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Vista.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Vista.ColumnHeaderCell);
                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Vista.ColumnHeaderCell);
                                break;

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Vista.ColumnHeaderCell);
                                break;
                            // Row headers are left without a Vista colour.
                            case GridTableCellType.RowHeaderCell: break;
                        }
                        break;
                    #endregion Vista

                    #region Orange
                    // Orange uses the same mapping, taking its colours from the Orange palette.
                    // All text stays black.
                    case "Orange":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // Cells styled without a source style in Orange get only the font and
                        // black text.
                        if (style == null) break;
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Orange.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Orange.AlternateRecordFieldCell);
                                break;

                            // EmptyCell under Orange gets the header colour and left/middle
                            // alignment.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Orange.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Orange.ColumnHeaderCell);
                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Orange.ColumnHeaderCell);
                                break;

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Orange.ColumnHeaderCell);
                                break;
                            // Row headers get no Orange background.
                            case GridTableCellType.RowHeaderCell: break;
                        }
                        break;
                    #endregion Orange

                    #region Green
                    // Green applies the common mapping with colours from the Green palette.
                    case "Green":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // A null style skips the Green colours.
                        if (style == null) break;
                        switch (style.TableCellIdentity.TableCellType)
                        {

                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Green.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Green.AlternateRecordFieldCell);
                                break;

                            // Empty cells share the Green header colour.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Green.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Green.ColumnHeaderCell);
                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Green.ColumnHeaderCell);
                                break;

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Green.ColumnHeaderCell);
                                break;
                            // Row headers get no Green background.
                            case GridTableCellType.RowHeaderCell: break;
                        }
                        break;
                    #endregion Green

                    #region Sandy Brown
                    // The "Sandy Brown" label contains a space, but the palette class is
                    // SandyBrown; the string must match exactly to reach this case.
                    case "Sandy Brown":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // A null style stops the Sandy Brown branch after the font and text
                        // colour.
                        if (style == null) break;
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(SandyBrown.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(SandyBrown.AlternateRecordFieldCell);
                                break;

                            // EmptyCell takes the SandyBrown header colour and left/middle
                            // alignment.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(SandyBrown.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(SandyBrown.ColumnHeaderCell);
                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(SandyBrown.ColumnHeaderCell);
                                break;

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(SandyBrown.ColumnHeaderCell);
                                break;
                            // Row headers are left without a Sandy Brown colour.
                            case GridTableCellType.RowHeaderCell: break;
                        }
                        break;
                    #endregion Sandy Brown

                    #region Dark Yellow Green
                    // "Dark Yellow Green" maps to the DarkYellowGreen palette using the same
                    // type-to-colour rules as the other light themes.
                    case "Dark Yellow Green":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // A missing style leaves Dark Yellow Green cells with only the common font
                        // and black text.
                        if (style == null) break;
                        switch (style.TableCellIdentity.TableCellType)
                        {

                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(DarkYellowGreen.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(DarkYellowGreen.AlternateRecordFieldCell);
                                break;

                            // Empty cells are painted with the DarkYellowGreen header colour.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(DarkYellowGreen.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(DarkYellowGreen.ColumnHeaderCell);
                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(DarkYellowGreen.ColumnHeaderCell);
                                break;

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(DarkYellowGreen.ColumnHeaderCell);
                                break;
                            // Row headers get no Dark Yellow Green background.
                            case GridTableCellType.RowHeaderCell: break;
                        }
                        break;
                    #endregion Dark Yellow Green

                    #region Navy Blue
                    // "Navy Blue" uses the NavyBlue palette. Header text stays black here, unlike
                    // Office 2007 Black and Monochrome.
                    case "Navy Blue":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // A null style skips all Navy Blue colours.
                        if (style == null) break;
                        switch (style.TableCellIdentity.TableCellType)
                        {

                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(NavyBlue.RecordFieldCell);
                                break;

                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(NavyBlue.AlternateRecordFieldCell);
                                break;

                            // EmptyCell takes the NavyBlue header colour and left/middle
                            // alignment.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(NavyBlue.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(NavyBlue.ColumnHeaderCell);
                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(NavyBlue.ColumnHeaderCell);
                                break;

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(NavyBlue.ColumnHeaderCell);
                                break;
                            // Row headers are left without a Navy Blue colour.
                            case GridTableCellType.RowHeaderCell: break;
                        }
                        break;
                    #endregion Navy Blue

                    #region None
                    // The "None" theme still styles cells: it applies the Office2007Blue palette,
                    // so choosing "None" while UseAutoformat is true does not leave cells plain.
                    case "None":
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // With no source style, a "None" cell gets the font and black text only.
                        if (style == null) break;
                        switch (style.TableCellIdentity.TableCellType)
                        {

                            // Record cells under "None" take the Office2007Blue record colour.
                            case GridTableCellType.RecordFieldCell:
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.RecordFieldCell);
                                break;

                            // In this branch alternate record cells also get left/middle
                            // alignment, while plain record cells keep their existing alignment.
                            // Rows can therefore differ in alignment as well as colour.
                            case GridTableCellType.AlternateRecordFieldCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.AlternateRecordFieldCell);
                                break;

                            // Empty cells under "None" get the Office2007Blue header colour.
                            case GridTableCellType.EmptyCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                break;
                            case GridTableCellType.ColumnHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                break;
                            case GridTableCellType.TopLeftHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                break;

                            case GridTableCellType.StackedHeaderCell:
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                break;
                            // Row headers under "None" keep no background.
                            case GridTableCellType.RowHeaderCell: break;
                        }
                        break;
                    #endregion None

                    // Any Autoformat value not listed above, including null or a different letter
                    // case, lands here. It uses the Office2007Blue palette without the
                    // AnyHeaderCell case.
                    default:
                        fontStyle = new PdfTrueTypeFont(new Font("Tahoma", 8f, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;

                        // This branch tests for a non-null style instead of breaking early; the
                        // result is the same, since nothing follows the inner switch.
                        if (style != null)
                        {
                            // The mapping matches the "Office 2007 Blue" case except that
                            // AnyHeaderCell gets no background here. Example: Autoformat "Vista "
                            // with a trailing space and a ColumnHeaderCell gets the Office2007Blue
                            // header colour, not the Vista one.
                            switch (style.TableCellIdentity.TableCellType)
                            {
                                // Unrecognised themes colour record cells with
                                // Office2007Blue.RecordFieldCell.
                                case GridTableCellType.RecordFieldCell:
                                    row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.RecordFieldCell);
                                    break;

                                case GridTableCellType.AlternateRecordFieldCell:
                                    row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.AlternateRecordFieldCell);
                                    break;

                                case GridTableCellType.EmptyCell:
                                    row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                    row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                    break;
                                case GridTableCellType.ColumnHeaderCell:
                                    row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                    row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                    break;
                                case GridTableCellType.TopLeftHeaderCell:
                                    row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                    row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                    break;

                                case GridTableCellType.StackedHeaderCell:
                                    row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                    row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.ColumnHeaderCell);
                                    break;
                                // Row headers in the default branch keep black text and no
                                // background.
                                case GridTableCellType.RowHeaderCell: break;
                            }
                        }
                        // Leaves the default case; the method then returns with row.Cells[colIdx]
                        // fully styled for this call.
                        break;
                }
            }
        }
    }
}
