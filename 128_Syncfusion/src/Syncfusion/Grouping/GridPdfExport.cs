/*
 * Sets the border pens of one cell in a PDF grid row during a grid export, choosing colors from
 * the selected autoformat theme and from the kind of grid row the cell belongs to. CopyBorders
 * overrides a GridExportBase method and only changes row.Cells[Idx].Style.Borders. It returns
 * nothing and keeps no state between calls. Two flags on the exporter choose the path. With
 * ExportBorderSytles off, every side becomes transparent. With both ExportBorderSytles and
 * UseAutoformat on, the theme named by Autoformat is applied. With ExportBorderSytles on and
 * UseAutoformat off, the cell's borders stay as they already were.
 */
#region Imports

using System;
using Syncfusion.Grouping;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.GridHelperClasses;
using Syncfusion.Windows.Forms.PropertyGridView;
using Syncfusion.Windows.Forms.Tools;
using System.Web;
using System.Web.UI.Design;
using System.Drawing;
using System.Drawing.Printing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using System.Web.UI.HtmlControls;
using Syncfusion.DocIO.DLS;
using Syncfusion.XlsIO;
using Syncfusion.Pdf.Tables;
using Syncfusion.Pdf.Barcode;


#endregion

namespace Syncfusion.Grouping
{
    public partial class GridPdfExport : GridExportBase
    {
        #region CopyBorderStyles
        /// <summary>
        /// To Copy borders to border to a table cell in PDF
        /// </summary>
        /// <param name="style">Style of cellinfo this.CellInfoTypeAt( row, showColInfos )</param>
        /// <param name="Idx">Collumn Index of the table</param>
        /// <param name="borderStyle">borderStyle for the Cell</param>
        /// <param name="row">PDFGridRow object</param>

        protected override void CopyBorders(CellStyleInfoType style, int Idx, BorderStyles borderStyle, PdfGridRow row)
        {
            // This flag gates the whole method. When it is false, the else branch at the end
            // paints all four sides transparent, so the cell shows no visible border. When it is
            // true, borders are styled only if an autoformat is also in use.
            if (this.ExportBorderSytles)
            {
                // Without an autoformat there is no theme to take colors from. This branch then
                // does nothing, and the cell keeps whatever borders it already had.
                if (this.UseAutoformat)
                {
                    // The theme is picked by exact string match, which for a C# string switch is
                    // ordinal and case sensitive. So "vista" or "Office 2007 blue" fall through to
                    // default and get no theme color. A null Autoformat also reaches default
                    // rather than throwing. Each of the thirteen named cases follows one pattern
                    // with its own color class: caption rows use MainBorderColor, while empty and
                    // summary rows use ContentCellBorderColor.
                    switch (this.Autoformat)
                    {
                        // Colors for this theme come from Office2007Blue. The nested switch
                        // handles only CaptionRow, EmptyRow and SummaryRow. Every other
                        // CellStyleInfoType value matches no case, so those cells keep their
                        // borders from this part of the method.
                        case "Office 2007 Blue":

                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // Caption rows are the only row kind where the borderStyle
                                // argument is read. For empty and summary rows the argument makes
                                // no difference.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        // When the caller asks for the top edge, only the upper
                                        // line is set, and left, right and bottom stay as they
                                        // were. Every other BorderStyles value, not just one,
                                        // takes the else branch and outlines the whole cell.
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            // A new brush and pen are built on every call, so no
                                            // two cells receive the same pen instance from this
                                            // method. Idx must be a valid index into row.Cells for
                                            // the indexer to succeed.
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2007Blue.MainBorderColor));
                                        }
                                        else
                                        {
                                            // Example: with Autoformat "Office 2007 Blue", style
                                            // CaptionRow and a borderStyle other than Top, all
                                            // four sides get Office2007Blue.MainBorderColor.
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2007Blue.MainBorderColor));
                                        }
                                    }
                                    break;
                                // Empty rows are outlined on every side, using the content color
                                // rather than the main one used for captions.
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2007Blue.ContentCellBorderColor));
                                    }
                                    break;
                                // Summary rows get only a top line here. The block after this
                                // switch then makes their left and right sides transparent, and
                                // the bottom is never touched.
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2007Blue.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            // Leaving the theme switch does not end the method. The summary-row
                            // block below still runs for every theme, including one that matched
                            // no case.
                            break;
                        // This theme takes its colors from Office2007Silver. Its three row rules
                        // are the same as the Office 2007 Blue case.
                        case "Office 2007 Silver":

                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // The same top-only versus four-sided choice applies, using
                                // Office2007Silver.MainBorderColor.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2007Silver.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2007Silver.MainBorderColor));
                                        }
                                    }
                                    break;
                                // Empty rows in the silver theme get a full outline in
                                // Office2007Silver.ContentCellBorderColor.
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2007Silver.ContentCellBorderColor));
                                    }
                                    break;
                                // Only the top edge is set for silver summary rows. Their left and
                                // right are cleared further down.
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2007Silver.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // This theme takes its colors from Office2007Black, with the same rule
                        // layout as the two Office 2007 themes above.
                        case "Office 2007 Black":
                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // For black-themed captions, BorderStyles.Top yields one line and
                                // any other value yields a full box.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2007Black.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2007Black.MainBorderColor));
                                        }
                                    }
                                    break;
                                // Black-themed empty rows use the content border color on all
                                // sides.
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2007Black.ContentCellBorderColor));
                                    }
                                    break;
                                // A black-themed summary cell ends with a single top line, after
                                // the sides are cleared below.
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2007Black.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // This theme takes its colors from Office2003Blue. Only the color class
                        // differs from the Office 2007 cases.
                        case "Office 2003 Blue":
                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // Example: style CaptionRow with BorderStyles.Top draws just the
                                // upper edge in Office2003Blue.MainBorderColor, leaving the other
                                // three sides as they were.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2003Blue.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2003Blue.MainBorderColor));
                                        }
                                    }
                                    break;
                                // Empty rows in this theme are boxed in
                                // Office2003Blue.ContentCellBorderColor.
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2003Blue.ContentCellBorderColor));
                                    }
                                    break;
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2003Blue.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // This theme takes its colors from Office2003Olive.
                        case "Office 2003 Olive":
                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // Olive caption rows follow the shared rule: top only for Top,
                                // otherwise all sides.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2003Olive.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2003Olive.MainBorderColor));
                                        }
                                    }
                                    break;
                                // Olive empty rows get a four-sided content-colored outline.
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2003Olive.ContentCellBorderColor));
                                    }
                                    break;
                                // Olive summary rows receive just the top separator here.
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2003Olive.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // This theme takes its colors from Office2003Silver, a separate class from
                        // Office2007Silver.
                        case "Office 2003 Silver":
                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // The caption rule is unchanged here, with only the color source
                                // switched to Office2003Silver.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2003Silver.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2003Silver.MainBorderColor));
                                        }
                                    }
                                    break;
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Office2003Silver.ContentCellBorderColor));
                                    }
                                    break;
                                // The top line for Office 2003 Silver summary rows uses the
                                // content color, not the main color.
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Office2003Silver.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // This theme takes its colors from Monochrome. Despite the name, it runs
                        // the same three row rules as the colored themes.
                        case "Monochrome":
                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // Monochrome captions use Monochrome.MainBorderColor on the top
                                // edge or on all sides, depending on borderStyle.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Monochrome.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Monochrome.MainBorderColor));
                                        }
                                    }
                                    break;
                                // Monochrome empty rows are outlined in the content color.
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Monochrome.ContentCellBorderColor));
                                    }
                                    break;
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Monochrome.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // This theme takes its colors from Vista.
                        case "Vista":
                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // Vista captions follow the same Top versus other choice as every
                                // theme here.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Vista.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Vista.MainBorderColor));
                                        }
                                    }
                                    break;
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Vista.ContentCellBorderColor));
                                    }
                                    break;
                                // Example: with Autoformat "Vista" and style SummaryRow, this sets
                                // the top to Vista.ContentCellBorderColor, and the block below
                                // then hides the left and right sides.
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Vista.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // This theme takes its colors from Orange.
                        case "Orange":
                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // Orange caption cells draw Orange.MainBorderColor on the top edge
                                // only, or around the whole cell.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Orange.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Orange.MainBorderColor));
                                        }
                                    }
                                    break;
                                // Orange empty rows are fully outlined in
                                // Orange.ContentCellBorderColor.
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Orange.ContentCellBorderColor));
                                    }
                                    break;
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Orange.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // This theme takes its colors from Green.
                        case "Green":
                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // Green captions use the main border color, with the edge choice
                                // driven by borderStyle.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Green.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Green.MainBorderColor));
                                        }
                                    }
                                    break;
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(Green.ContentCellBorderColor));
                                    }
                                    break;
                                // Green summary cells get only their top border from the theme.
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(Green.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // The name "Sandy Brown", with its space, maps to the SandyBrown color
                        // class. The class name cannot be used as the key.
                        case "Sandy Brown":
                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // Sandy Brown captions draw the top line or a full outline in
                                // SandyBrown.MainBorderColor.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(SandyBrown.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(SandyBrown.MainBorderColor));
                                        }
                                    }
                                    break;
                                // Sandy Brown empty rows take the content color on all four sides.
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(SandyBrown.ContentCellBorderColor));
                                    }
                                    break;
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(SandyBrown.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // The string "Dark Yellow Green" maps to the DarkYellowGreen class. The
                        // switch label must match the spaced name exactly.
                        case "Dark Yellow Green":
                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // Captions in this theme follow the same two-way edge choice.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(DarkYellowGreen.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(DarkYellowGreen.MainBorderColor));
                                        }
                                    }
                                    break;
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(DarkYellowGreen.ContentCellBorderColor));
                                    }
                                    break;
                                // Summary rows here get a top line in
                                // DarkYellowGreen.ContentCellBorderColor.
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(DarkYellowGreen.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // The string "Navy Blue" maps to the NavyBlue class. It is the last named
                        // theme before default.
                        case "Navy Blue":
                            // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas    
                            switch (style)
                            {
                                // Navy Blue captions use NavyBlue.MainBorderColor, on the top edge
                                // or all sides.
                                case CellStyleInfoType.CaptionRow:
                                    {
                                        if (borderStyle == BorderStyles.Top)
                                        {
                                            row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(NavyBlue.MainBorderColor));
                                        }
                                        else
                                        {
                                            row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(NavyBlue.MainBorderColor));
                                        }
                                    }
                                    break;
                                // Navy Blue empty rows are boxed in the content color.
                                case CellStyleInfoType.EmptyRow:
                                    {
                                        row.Cells[Idx].Style.Borders.All = new PdfPen(new PdfSolidBrush(NavyBlue.ContentCellBorderColor));
                                    }
                                    break;
                                // Only the top edge of a Navy Blue summary cell is colored here.
                                case CellStyleInfoType.SummaryRow:
                                    {
                                        row.Cells[Idx].Style.Borders.Top = new PdfPen(new PdfSolidBrush(NavyBlue.ContentCellBorderColor));
                                    }
                                    break;
                            }
                            break;
                        // Unrecognised names, empty strings and null land here, and no theme color
                        // is applied. Execution still continues to the summary-row block below, so
                        // summary cells get transparent sides even when the theme name is unknown.
                        default:
                            break;
                    }

                    #region Apply the Border for Summary Columns

                    // Apply the Border for Summary Columns
                    if (style == CellStyleInfoType.SummaryRow)
                    {
                        // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas 

                        PdfColor clr = new PdfColor(System.Drawing.Color.Transparent);
                        // One transparent brush backs both side pens. The condition tests only the
                        // row kind, not which theme matched, so this runs for every summary cell
                        // once an autoformat is in use.
                        PdfBrush clrBrush = new PdfSolidBrush(clr);
                        // This runs after the theme switch, so it is not undone by it. The result
                        // is that a summary cell shows at most a top line, and its bottom edge
                        // keeps whatever pen it had before.
                        row.Cells[Idx].Style.Borders.Left = new PdfPen(clrBrush);
                        // The right side is cleared the same way as the left. Adjacent summary
                        // cells therefore show no vertical dividers between them.
                        row.Cells[Idx].Style.Borders.Right = new PdfPen(clrBrush);
                    }

                    #endregion

                }
            }
            else
            {
                #region To remove all the borders in pdf

                // Objeto row.Cells[Idx] representa o objeto PdfGridCell onde as cores dos border são definidas 

                PdfColor brdrClr = new PdfColor(System.Drawing.Color.Transparent);
                // Here a transparent color is used to hide borders rather than leaving the sides
                // unset, because unset sides could still draw with existing or default pens.
                PdfBrush brdrClrBrush = new PdfSolidBrush(brdrClr);
                // Assigning All replaces all four sides in one step, so borders from library
                // defaults or from an earlier call are hidden too. No row kind or theme is checked
                // on this path.
                row.Cells[Idx].Style.Borders.All = new PdfPen(brdrClrBrush);

                #endregion
            }
        }
        #endregion    
    }
}
