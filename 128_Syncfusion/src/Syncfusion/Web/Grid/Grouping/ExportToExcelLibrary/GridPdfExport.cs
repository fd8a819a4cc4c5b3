/*
 * Sets the border pens of one PDF grid cell during grid-to-PDF export, taking colours from a named
 * autoformat palette. CopyBorders reads three exporter settings: ExportBorderSytles decides
 * whether borders are styled at all, UseAutoformat whether a palette is applied, and the
 * Autoformat string which palette. Within a palette, group caption, column header and empty cells
 * get the palette's main border colour, on the top edge only or on every edge. Record field and
 * group header indent cells get the palette's content-cell colour on every edge. When border
 * export is off, the cell's borders are made transparent instead.
 */
using Syncfusion.Pdf.Grid;
using System.Drawing.Printing;
using Syncfusion.Pdf.Graphics;
using System.Drawing;
using Syncfusion.Pdf.Graphics.Fonts;
using System.CodeDom;
using System.Web.UI.WebControls;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Syncfusion.Web.Grid.Grouping.ExportToExcelLibrary
{
    public partial class GridPdfExport : GridExportBase
    {
        /// <summary>
        /// Overrides the base exporter's border hook and writes directly into
        /// row.Cells[Idx].Style.Borders, so Idx must address an existing cell of row. The style
        /// argument picks the colour role, and borderStyle matters only for the header-like cell
        /// types. Nothing is returned; the result is the changed cell style. Each assignment builds
        /// a new PdfPen over a new PdfSolidBrush with no width given, so line thickness is whatever
        /// PdfPen uses by default.
        /// </summary>
        protected override void CopyBorders(GridTableCellType style, int Idx, BorderStyles borderStyle, PdfGridRow row)
        {
            // With border export on, borders are coloured only if an autoformat is also in use and
            // named below. Otherwise the cell's existing borders are left untouched, unlike the
            // else branch, which overwrites them.
            if (this.ExportBorderSytles)
            {
                // With UseAutoformat false this method changes nothing even though border export
                // is on, so the cell keeps any borders set elsewhere.
                if (this.UseAutoformat)
                {
                    // The string switch matches the palette name exactly, including case and
                    // spacing. For example, "office 2007 blue" or "Office2007Blue" matches no case
                    // and the cell is left as it was. A null Autoformat also matches no case and
                    // passes through without changes.
                    switch (this.Autoformat)
                    {
                        // Every palette block below has the same shape: header-like cells take
                        // MainBorderColor, content cells take ContentCellBorderColor, and other
                        // cell types are skipped. In this block the header-like cells read
                        // MainBorderColor from GridExportBase.Office2003Blue, while content cells
                        // read Office2007Blue.ContentCellBorderColor.
                        case "Office 2007 Blue":
                            // The inner switch has no default, so cell types other than the five
                            // listed get no border change from this palette.
                            switch (style)
                            {
                                // These three cell types share one rule: the borderStyle argument
                                // decides how much of the cell is outlined.
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                        {
                                    // Only BorderStyles.Top is treated differently. With Top, just
                                    // the upper edge is set and the left, right and bottom pens
                                    // stay as they were. Any other BorderStyles value replaces all
                                    // four edges with the same pen.
                                    if (borderStyle == BorderStyles.Top)
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.Office2003Blue.MainBorderColor));
                                    else
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.Office2003Blue.MainBorderColor));
                        }; break;
                                // Data and indent cells ignore borderStyle and are always outlined
                                // on every side, so a Top request for a RecordFieldCell still sets
                                // all four edges.
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    // Setting All replaces every edge, so a Top-only pen set
                                    // earlier on this cell is overwritten as well.
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2007Blue.ContentCellBorderColor));
                                    break;
                            }
                            // This break leaves the outer palette switch, because C# does not
                            // allow control to fall through into the next case label.
                            break;

                        // Same layout as the block above, reading both colours from the
                        // Office2007Black palette.
                        case "Office 2007 Black":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        // As in every palette, a Top request leaves the other
                                        // three edges as they were, which lets a caller outline
                                        // only the upper edge of a header cell.
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.Office2007Black.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.Office2007Black.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2007Black.ContentCellBorderColor));
                                    break;
                            }
                            break;

                        // Example: Autoformat "Office 2007 Silver" with style ColumnHeaderCell and
                        // borderStyle Top sets only Borders.Top, to a pen of
                        // Office2007Silver.MainBorderColor.
                        case "Office 2007 Silver":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.Office2007Silver.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.Office2007Silver.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2007Silver.ContentCellBorderColor));
                                    break;
                            }
                            break;

                        // Both colours come from Office2003Blue here. Its MainBorderColor is the
                        // same value the "Office 2007 Blue" block uses for header-like cells.
                        case "Office 2003 Blue":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.Office2003Blue.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.Office2003Blue.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2003Blue.ContentCellBorderColor));
                                    break;
                            }
                            break;

                        // Example: Autoformat "Office 2003 Olive" with style RecordFieldCell and
                        // any borderStyle gives all four edges a pen of
                        // Office2003Olive.ContentCellBorderColor.
                        case "Office 2003 Olive":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.Office2003Olive.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.Office2003Olive.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2003Olive.ContentCellBorderColor));
                                    break;
                            }
                            break;

                        // Office 2003 Silver follows the same rules, with both colours taken from
                        // the Office2003Silver palette.
                        case "Office 2003 Silver":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.Office2003Silver.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.Office2003Silver.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2003Silver.ContentCellBorderColor));
                                    break;
                            }
                            break;

                        // Example: Autoformat "Monochrome" with an EmptyCell and a borderStyle
                        // other than Top gives all four edges a pen of Monochrome.MainBorderColor.
                        case "Monochrome":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.Monochrome.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.Monochrome.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Monochrome.ContentCellBorderColor));
                                    break;
                            }
                            break;

                        // The Vista palette is handled identically; only the source of the colours
                        // differs from the blocks above.
                        case "Vista":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.Vista.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.Vista.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Vista.ContentCellBorderColor));
                                    break;
                            }
                            break;

                        // In the Orange palette, GroupCaptionCell follows the header rule, so its
                        // outline depends on borderStyle just as column headers do.
                        case "Orange":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.Orange.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.Orange.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Orange.ContentCellBorderColor));
                                    break;
                            }
                            break;

                        // The Green palette uses the same two colour roles: main border for
                        // header-like cells, content-cell border for data and indent cells.
                        case "Green":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.Green.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.Green.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Green.ContentCellBorderColor));
                                    break;
                            }
                            break;

                        // The display name "Sandy Brown" contains a space, while the palette
                        // member is SandyBrown. The switch compares against the display string, so
                        // Autoformat must hold the spaced form.
                        case "Sandy Brown":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.SandyBrown.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.SandyBrown.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(SandyBrown.ContentCellBorderColor));
                                    break;
                            }
                            break;

                        // "Dark Yellow Green" maps to the DarkYellowGreen palette, with the same
                        // header and content rules.
                        case "Dark Yellow Green":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.DarkYellowGreen.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.DarkYellowGreen.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(DarkYellowGreen.ContentCellBorderColor));
                                    break;
                            }
                            break;

                        // "Navy Blue" is the last recognised name. Any other Autoformat string
                        // reaches the end of the outer switch without matching a case and leaves
                        // the borders unchanged.
                        case "Navy Blue":
                            switch (style)
                            {
                                case GridTableCellType.GroupCaptionCell:
                                case GridTableCellType.ColumnHeaderCell:
                                case GridTableCellType.EmptyCell:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(GridExportBase.NavyBlue.MainBorderColor));
                                        else
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(GridExportBase.NavyBlue.MainBorderColor));
                                    }; break;
                                case GridTableCellType.RecordFieldCell:
                                case GridTableCellType.GroupHeaderIndentCell:
                                    row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(NavyBlue.ContentCellBorderColor));
                                    break;
                            }
                            break;

                    }
                }
            }
            else
            {
                // With border export off, every edge of the cell is overwritten with a transparent
                // pen, whatever the cell type, autoformat or borderStyle, so borders set earlier
                // on this cell no longer show.
                row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Color.Transparent));
            }

        }

    }
}
