/*
 * Makes one web table cell for a record or summary cell style and picks its content by the style's
 * cell type. That content is an item template or encoded text, a drop-down of choices, a disabled
 * check box, an image, or a summary or caption template. Other cell types leave the cell empty,
 * and the tooltip is set whenever the style has tip text. TableModel calls this for record,
 * alternate-record and summary cells and then styles the cell it returns.
 */
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	internal static class TableCellFactory
	{
		internal static TableCell GenerateCell(GridTableCellStyleInfo style)
		{
			TableCell cell = new TableCell();

			Element styleElement = style.TableCellIdentity.DisplayElement;
			ITemplate tmpl = null;
			switch (style.CellType)
			{
				// MonthCalendar and TextBox cells render the same way: the descriptor's
				// ItemTemplate if there is one, otherwise the HTML-encoded text.
				case "MonthCalendar":
					if (style.TableCellIdentity.Column.TableDescriptor.ItemTemplate != null)
					{
						style.TableCellIdentity.Column.TableDescriptor.ItemTemplate.InstantiateIn(cell);
					}
					else
					{
						cell.Text = HttpUtility.HtmlEncode(style.Text);
					}
					break;

				case "TextBox":
					if (style.TableCellIdentity.Column.TableDescriptor.ItemTemplate != null)
					{
						style.TableCellIdentity.Column.TableDescriptor.ItemTemplate.InstantiateIn(cell);
					}
					else
					{
						cell.Text = HttpUtility.HtmlEncode(style.Text);
					}
					break;

				case "ComboBox":
					// The drop-down only gets its data source here; it is filled when the row's
					// DataBind runs in CreateContentDiv. With an empty choice list the cell stays
					// empty.
					if (style.ChoiceList.Count > 0)
					{
						DropDownList ddl = new DropDownList();
						ddl.DataSource = style.ChoiceList;
						cell.Controls.Add(ddl);
					}
					break;

				case "CheckBox":
					CheckBox cb = new CheckBox();
					cb.Enabled = false;
					// Only the exact text "True" checks the box, and the box is disabled so it
					// only shows the value.
					if (style.Text == "True")
						cb.Checked = true;
					else
						cb.Checked = false;
					cell.Controls.Add(cb);
					break;

				case "Image":
					// A style image URL takes precedence. Otherwise the cell value is converted to
					// an image, and when that yields nothing the cell stays empty.
					if (style.ImageUrl != string.Empty)
					{
						System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
						img.EnableViewState = false;
						img.ImageUrl = style.ImageUrl;
						cell.Controls.Add(img);
					}
					else
					{
						object DBValue = style.CellValue;
						System.Drawing.Image imVal = ImageUtil.ConvertToImage(DBValue);
						if (imVal != null)
						{
							// The image is served through ImageHolder, which needs a Page; the
							// new cell has none yet, so the current request's page is used.
							Page holderPage = cell.Page ?? (HttpContext.Current != null ? HttpContext.Current.Handler as Page : null);
							Syncfusion.Web.UI.WebControls.Shared.ImageHolder imgHolder = new Syncfusion.Web.UI.WebControls.Shared.ImageHolder(imVal, Size.Empty, holderPage, null);
							System.Web.UI.WebControls.Image imgFromDB = new System.Web.UI.WebControls.Image();
							imgFromDB.EnableViewState = false;
							imgFromDB.ImageUrl = imgHolder.ImgSrc;
							cell.Controls.Add(imgFromDB);
						}
					}
					break;

				case "Static":
					// Summary title cells use the summary row descriptor's title template, and
					// summary field and fill cells use the summary column's display template.
					// Caption rows use the table descriptor's group caption template.
					if (styleElement is GridSummaryRow)
					{
						GridSummaryRow sumRow = styleElement as GridSummaryRow;
						switch (style.TableCellIdentity.TableCellType)
						{
							case GridTableCellType.SummaryTitleCell:
								tmpl = sumRow.SummaryRowDescriptor.TitleTemplate;
								break;

							case GridTableCellType.SummaryFieldCell:
							case GridTableCellType.SummaryFillRowCell:
								tmpl = style.TableCellIdentity.SummaryColumn.DisplayTemplate;
								break;

							default:
								break;
						}
					}
					else if (styleElement is GridCaptionRow)
					{
						GridCaptionRow capRow = styleElement as GridCaptionRow;
						GridTableDescriptor descriptor = (GridTableDescriptor)capRow.GetCaptionSection().ParentTableDescriptor;
						tmpl = descriptor.GroupCaptionTemplate;
					}
					// Other elements and summary cell types leave tmpl null, which leaves the cell
					// empty.
					if (tmpl != null)
					{
						tmpl.InstantiateIn(cell);
					}
					break;

				default:
					break;
			}

			if (style.CellTipText != string.Empty)
				cell.ToolTip = style.CellTipText;

			return cell;
		}
	}
}
