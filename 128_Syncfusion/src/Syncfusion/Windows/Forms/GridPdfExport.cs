/*
 * Applies a fixed visual theme to one cell of a PdfGrid row while a GridGroupingControl is
 * exported to PDF, as the PDF-specific override of the base exporter's CopyStyles step. When
 * UseAutoformat is on, the Autoformat string picks one of thirteen named palettes, and a default
 * branch covers any other value. Every themed cell gets a bold 8-point Tahoma font and black text.
 * The CellStyleInfoType passed in then decides whether the cell also gets the palette's caption,
 * summary or empty-field background. The shared fontStyle field is reassigned on every themed
 * call, and with UseAutoformat off the method leaves the cell untouched.
 */
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Grid;
using System.Drawing.Printing;
using System.Drawing;
using System.Linq.Expressions;
using Syncfusion.XlsIO;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Windows.Forms;
using GridRangeInfo = Syncfusion.Windows.Forms.Grid.GridRangeInfo;
using GridStyleInfo = Syncfusion.Windows.Forms.Grid.GridStyleInfo;
using Syncfusion.Grouping;

namespace Syncfusion.Windows.Forms
{
    /// <summary>
    /// Methods to export a <b>GridGroupingControl</b> to a PDF document.
    /// </summary>
    public partial class GridPdfExport : GridExportBase
    {
        /// <summary>
        /// Override for PDF exporter.
        /// </summary>
        protected override void CopyStyles(GridStyleInfo styleInfo, CellStyleInfoType style, int colIdx, PdfGridRow row)
        {
            // Nothing is styled unless UseAutoformat is set. With it false, the cell keeps
            // whatever font, brushes and format the caller already gave it, and the fontStyle
            // field is not touched.
            if (UseAutoformat)
            {
                // Autoformat is matched as an exact, case-sensitive string, so "office 2007 blue"
                // or a trailing space misses every named case and lands in the default branch. A
                // null Autoformat also goes to default, since a C# string switch sends null there.
                switch (Autoformat)
                {
                    // Every palette branch runs the same three steps: build the bold font, apply
                    // the font and black text to the cell, then pick a background by row kind.
                    // Only the palette class read for the colours differs, so a change to one
                    // branch usually has to be repeated in all fourteen.
                    case "Office 2007 Blue":
                        // A new PdfTrueTypeFont is built from an 8-point bold Tahoma
                        // System.Drawing font on each call, and the second argument requests
                        // Unicode support. It is stored in the shared fontStyle field before use,
                        // so after the call that field holds the font of the cell styled last.
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        // Only the cell at colIdx is changed. colIdx has to be a valid position in
                        // row.Cells, because every following line uses the indexer directly with
                        // no bounds check.
                        row.Cells[colIdx].Style.Font = fontStyle;
                        // The black text brush is set before the row-kind switch so that the
                        // summary case below can overwrite it with white. A row kind that matches
                        // no case keeps this black text and gets no background change.
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        // Only CaptionRow, SummaryRow and EmptyRow are handled. Any other
                        // CellStyleInfoType value leaves the switch with just the bold font and
                        // black text applied.
                        switch (style)
                        {
                            // Group caption cells take the palette's GroupCaptionCell colour, an
                            // explicit black text brush, and left, vertically centred text.
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                // Assigning a new PdfStringFormat replaces the whole format
                                // object, so whatever the cell's earlier format carried is dropped
                                // along with its alignment. Only caption cells get this reset.
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            // Summary cells get white text on the SummaryRowCell colour, replacing
                            // the black brush set above. They are the only row kind in any branch
                            // drawn with white text.
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            // Empty rows change only their background; the text stays black and
                            // bold, and the string format is left as it was.
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.EmptyFieldCell);
                                break;
                        }
                        // The outer break ends the theme switch; C# switch sections cannot fall
                        // through, so each palette branch must end this way.
                        break;

                    // Office 2007 Black reads its colours from the Office2007Black palette class.
                    // The steps and the black or white text choice match the blue branch, so only
                    // the three background colours differ.
                    case "Office 2007 Black":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Black.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Black.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Black.EmptyFieldCell);
                                break;
                        }
                        break;

                    // Office 2007 Silver takes its colours from Office2007Silver. Because the font
                    // and text brushes are hard-coded rather than read from the palette, switching
                    // between themes changes backgrounds only.
                    case "Office 2007 Silver":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Silver.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Silver.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Silver.EmptyFieldCell);
                                break;
                        }
                        break;

                    // Office 2003 Blue maps to the Office2003Blue palette. A name written without
                    // spaces, such as "Office2003Blue", would not match this label and would
                    // render with Office 2007 Blue colours through the default branch.
                    case "Office 2003 Blue":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Blue.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Blue.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Blue.EmptyFieldCell);
                                break;
                        }
                        break;

                    // Office 2003 Olive takes the caption, summary and empty backgrounds from
                    // Office2003Olive. Cells of any other row kind keep their own background,
                    // because only the three handled row kinds touch BackgroundBrush.
                    case "Office 2003 Olive":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Olive.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Olive.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Olive.EmptyFieldCell);
                                break;
                        }
                        break;

                    // Each branch builds fresh PdfSolidBrush and PdfStringFormat instances for
                    // every cell, so no brush object is shared between cells; only the library's
                    // PdfBrushes.Black is reused.
                    case "Office 2003 Silver":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Silver.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Silver.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2003Silver.EmptyFieldCell);
                                break;
                        }
                        break;

                    // Monochrome follows the same pattern with the Monochrome palette. Text colour
                    // is still chosen by row kind here (black, or white on summary rows), not by
                    // the palette.
                    case "Monochrome":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Monochrome.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Monochrome.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Monochrome.EmptyFieldCell);
                                break;
                        }
                        break;

                    // Vista maps straight to the Vista palette class; the label and the class name
                    // are spelled alike.
                    case "Vista":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Vista.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Vista.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Vista.EmptyFieldCell);
                                break;
                        }
                        break;

                    // Orange and the colour-named themes after it use the same fixed Tahoma font
                    // as the Office themes. The font is recreated inside each branch with
                    // identical arguments rather than once before the switch.
                    case "Orange":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Orange.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Orange.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Orange.EmptyFieldCell);
                                break;
                        }
                        break;

                    // Green takes its colours from the Green palette class. As in every branch,
                    // the break after the inner switch ends the outer switch, so exactly one
                    // palette is applied per call.
                    case "Green":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Green.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Green.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Green.EmptyFieldCell);
                                break;
                        }
                        break;

                    // The label contains a space while the palette class is SandyBrown, so callers
                    // must pass "Sandy Brown". Passing "SandyBrown" goes to default and is drawn
                    // with Office 2007 Blue colours.
                    case "Sandy Brown":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(SandyBrown.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(SandyBrown.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(SandyBrown.EmptyFieldCell);
                                break;
                        }
                        break;

                    // "Dark Yellow Green" likewise maps to the DarkYellowGreen class, and both
                    // spaces in the label are part of the match.
                    case "Dark Yellow Green":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(DarkYellowGreen.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(DarkYellowGreen.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(DarkYellowGreen.EmptyFieldCell);
                                break;
                        }
                        break;

                    // "Navy Blue" selects the NavyBlue palette; it is the last named theme before
                    // the fallback.
                    case "Navy Blue":
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(NavyBlue.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(NavyBlue.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(NavyBlue.EmptyFieldCell);
                                break;
                        }
                        break;

                    // Any other Autoformat value, including null or a misspelling, is styled
                    // exactly like "Office 2007 Blue", so a wrong theme name gives the blue look
                    // rather than an error. For example, Autoformat = "Dark Yellow" with style
                    // SummaryRow yields bold Tahoma, white text and the Office2007Blue
                    // SummaryRowCell background.
                    default:
                        fontStyle = new PdfTrueTypeFont(new System.Drawing.Font("Tahoma", 8, FontStyle.Bold), true);
                        row.Cells[colIdx].Style.Font = fontStyle;
                        row.Cells[colIdx].Style.TextBrush = PdfBrushes.Black;
                        switch (style)
                        {
                            case (CellStyleInfoType.CaptionRow):
                                // The fallback reads the same Office2007Blue palette class as the
                                // first named case, so the two branches produce identical cells.
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.GroupCaptionCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.Black);
                                row.Cells[colIdx].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                                break;
                            case (CellStyleInfoType.SummaryRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.SummaryRowCell);
                                row.Cells[colIdx].Style.TextBrush = new PdfSolidBrush(Color.White);
                                break;
                            case (CellStyleInfoType.EmptyRow):
                                row.Cells[colIdx].Style.BackgroundBrush = new PdfSolidBrush(Office2007Blue.EmptyFieldCell);
                                break;
                        }
                        break;
                }
            }
        }
    }
}
