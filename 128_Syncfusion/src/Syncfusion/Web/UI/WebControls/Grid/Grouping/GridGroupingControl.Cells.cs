/*
 * Builds the server controls and client script hookups for each cell of the grouping grid.
 * InitCell first gives plus-minus cells an expand-button ID and click handler. It then branches on
 * the style's cell type to add content: expand images, stacked header tables, header buttons,
 * editors for the current editable row, filter-bar drop-downs or filter boxes, and images. After
 * that it applies the style, fills empty cells and attaches record context-menu events.
 * ShouldCellBeEditable gates most editors, InitRowHeaderCell adds the row header image, and the
 * two CreateHeaderControl overloads build header buttons with sorting and grouping indicators.
 * Shared state includes Scripter, which collects client element IDs and events, and the cellindex,
 * MaskCollection and ComboBoxCollection members used in Excel edit mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Syncfusion.Drawing;
using System.Security.Permissions;
using Syncfusion.Runtime;
using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Implements a grouping grid control for ASP.NET.
	/// </summary>
	public partial class GridGroupingControl : DataBoundControl, IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, ITableEventsTarget, IScriptProviderService, System.Web.UI.IScriptControl
	{
		/// <summary>
		/// Two passes run in order: the first switch only handles plus-minus cells, the second adds
		/// content by CellType string. Then styling, the &amp;nbsp; filler, context-menu events and
		/// the Firefox overflow rule apply to every cell, templated or not.
		/// </summary>
		private void InitCell(TableCell cell, GridTableCellStyleInfo style, Element rowElem, GridColumnDescriptor gcd, GridRangeInfo cellRange, GridRow gridRow, GridTable table)
		{
			// A function to initialize current table cell with the appropriate
			// values from the cell style, based on cell type
			bool bCurrent = IsCurrentRow(gridRow);
			// Only a GridCell can carry a template; when one is set, most CellType cases below
			// skip their generated content and leave the cell to the template.
			ITemplate template = cell is GridCell ? ((GridCell)cell).Template : null;
			switch (style.TableCellIdentity.TableCellType)
			{
				case GridTableCellType.RecordPlusMinusCell:
				case GridTableCellType.GroupCaptionPlusMinusCell:
					if (template == null)
					{
						// The server ID and the client ID are both built from the "EB" prefix, the
						// row level and the row key, so each expand button is addressable on the
						// client; the click handler is attached only when the control is Enabled.
						cell.ID = CreateElementId("EB", gridRow.Level, gridRow.GetKey());
						string eid = CreateClientElementId("EB", gridRow.Level, gridRow.GetKey());
                        Scripter.AddElementID(eid);
						if (Enabled)
                            Scripter.AddElementEvent(eid, "onclick", "OnEBCl(event)", false);
                        // Uses the same DefaultIndentWidth as IndentCell cells, so the button
                        // column lines up with the indent columns.
                        cell.Width = table.DefaultIndentWidth;
					}

					break;
			}
			
			switch (style.CellType)
			{
				case "PushButton":
					if (template != null)
						break;
					
					// A "-" description marks the collapse state. With auto format, the default
					// image comes from the current format, where "-" picks ExpandButtonImgSrc and
					// anything else picks CollapseButtonImgSrc. Without auto format, the control's
					// own Images supply EBCollapse or EBExpand.
					bool bCollapse = style.Description == "-";
					HtmlImage image = new HtmlImage();
					string defaultImgSrc = null;
					if (UseAutoFormat)
					{
						GridAutoFormatSettingBase currentFormat = OwnAutoFormatImpl.GetCurrentAutoFormat();
						defaultImgSrc = bCollapse ? currentFormat.ExpandButtonImgSrc : currentFormat.CollapseButtonImgSrc;
					}
					else
					{
						image.Src = bCollapse ? this.Images.EBCollapse : this.Images.EBExpand;
						defaultImgSrc = image.Src;
					}
                    // Each state tests the custom image it returns, so a state whose image is not set
                    // takes the default image.
                    if (bCollapse)
                        image.Src = !string.IsNullOrEmpty(TableDescriptor.GroupExpandImage) ? TableDescriptor.GroupExpandImage : defaultImgSrc;
                    else
                        image.Src = !string.IsNullOrEmpty(TableDescriptor.GroupCollapseImage) ? TableDescriptor.GroupCollapseImage : defaultImgSrc;
					image.Attributes.Add("alt",string.Empty);
					cell.Controls.Add(image);
					break;
				case "StackedHeaderCell":
                    // A stacked header is rendered as panel, then table, then row, then header
                    // cell, each at 100% width. The text moves into the inner header cell, and the
                    // outer cell's Text is cleared so the text appears only once.
                    System.Web.UI.WebControls.Panel panel = new System.Web.UI.WebControls.Panel();
                    System.Web.UI.WebControls.Table headerTable = new System.Web.UI.WebControls.Table();
                    System.Web.UI.WebControls.TableRow row = new System.Web.UI.WebControls.TableRow();
                    System.Web.UI.WebControls.TableHeaderCell hcell = new TableHeaderCell();
                    panel.Style.Add("width", "100%");
                    headerTable.Style.Add("width","100%");
                    row.Cells.Add(hcell);
                    headerTable.Rows.Add(row);
                    panel.Controls.Add(headerTable);
                    hcell.Text = style.Text;
                    cell.Text = "";
                    cell.Controls.Add(panel);
					break;
				case "ColumnHeaderCell":
					{
						// The server ID uses this.ID and the client ID uses ClientID, both joined
						// to the same column header key with '+'. The client ID is registered even
						// when a template is present.
						cell.ID = this.ID + "+" + Utils.GetColumnHeaderKey(rowElem, gcd);
						//Sets the attribute id of the client element
                        string elemID = this.ClientID + "+" + Utils.GetColumnHeaderKey(rowElem, gcd);
                        Scripter.AddElementID(elemID);
                        if (template == null)
						{
							if (Enabled)
							{
								// attach event handlers
                                Scripter.AddElementEvent(elemID, "onmousedown", "OnHeaderMouseDown(event)", false);

								// With hot tracking, the mousemove call passes the flat-style flag
								// and two colors as HTML strings. Flat style sends
								// DraggingHeaderBackColor and HeaderHotTrackBorderColor; otherwise
								// it sends brightBtnBorder and darkBtnBorder. No mousemove handler
								// is added while printing.
								if (HotTrack)
								{
									// Specifies colors of header on moving
									System.Drawing.Color backColor = FlatStyle ? DraggingHeaderBackColor : brightBtnBorder;
									System.Drawing.Color foreColor = FlatStyle ? HeaderHotTrackBorderColor : darkBtnBorder;
                                    if (!m_bIsPrinting)
                                        Scripter.AddElementEvent(elemID, "onmousemove", "OnHeaderMouseMove(event, true," +
                                        (FlatStyle ? "true," : "false,") + "\"" + ColorTranslator.ToHtml(backColor) +
                                        "\",\"" + ColorTranslator.ToHtml(foreColor) + "\")", true);

									// Only the non-flat style needs onmouseout, and it is skipped
									// while printing.
									if (!FlatStyle && !m_bIsPrinting)
                                        Scripter.AddElementEvent(elemID, "onmouseout", "OnButtonMouseOut()", false);
								}
								else if (!m_bIsPrinting)
                                    Scripter.AddElementEvent(elemID, "onmousemove", "OnHeaderMouseMove(event, false, false, \"\", \"\")", false);
							}

							if (!DesignTime)
							{
								DataSourceView dataView = GetData();
								HeaderControl hcHeaderButton;
								// When the view pages and PageSize is positive, the header control
								// is created between RestoreSortedColumn and ClearSortedColumns.
								// CreateHeaderControl reads the descriptor's SortedColumns to pick
								// the sorting image, so this order matters.
								if (dataView.CanPage && PageSize > 0)
								{
									// Prevent sorting columns which aren's shown on this page
									RestoreSortedColumn();

									hcHeaderButton = CreateHeaderControl(style, GridRenderUtils.GetVAFromGVA(style.VerticalAlignment), gcd, false, table, elemID);

									ClearSortedColumns();
								}
								else
								{
									hcHeaderButton = CreateHeaderControl(style, GridRenderUtils.GetVAFromGVA(style.VerticalAlignment), gcd, false, table, elemID);
								}
								// The default column header class is used only when auto format is
								// off and the style gives no CssClass of its own.
								if (!UseAutoFormat)
								{
									if (string.IsNullOrEmpty(style.CssClass))
										cell.CssClass = GetColumnHeaderStyleName();
								}
								cell.Controls.Add(hcHeaderButton);
							}
						}

						// Try to obtain column width from descriptor, not from cellRange object
						if (gcd != null && gcd.Width != -1)
						{
							cell.Width = gcd.Width;
						}
						AddSampleColHeaderCell(table, gcd, cell);
						break;
					}
				case "RowHeaderCell":
					if (template != null)
						break;
					InitRowHeaderCell(cell, rowElem, style, table);
					break;
				case "IndentCell":
                    cell.Width = table.DefaultIndentWidth;
					break;
				case "TextBox":
					// Editors are created only for the current row, with no template, and when
					// ShouldCellBeEditable allows it; other rows keep the plain rendered text.
					if (template != null || !bCurrent || !ShouldCellBeEditable(gcd))
						break;
                    TextBox box = ((GridTextBoxCell)cell).TextBox;
					// To be sure that we don't have literal text after previous operations
                    box.Text = style.FormattedText;
                    box.MaxLength = style.MaxLength;
                    GridRenderUtils.InitRecordEditModeControl(box, this, gcd, gridRow);
					break;
				case "Static":
					if (template != null)
						break;
					// Among Static cells, only record, alternate record and add-new row header
					// cells get the row header image.
					switch (style.TableCellIdentity.TableCellType)
					{
						case GridTableCellType.RecordRowHeaderCell:
						case GridTableCellType.AlternateRecordRowHeaderCell:
						case GridTableCellType.AddNewRecordRowHeaderCell:
							InitRowHeaderCell(cell, rowElem, style, table);
							break;
					}
					break;
				case "MonthCalendar":
					if (template != null || !bCurrent || !ShouldCellBeEditable(gcd))
						break;
					DropDownCalendarControl dropDownCalendarControl = ((GridDDCalControlCell)cell).DropDownCalendarControl;
					// The control's AutoFormat name is adapted for the calendar by removing the
					// space after "Office". For example, "Office 2007 Blue" becomes "Office2007
					// Blue". A result of "None" falls back to "Office2007 Blue".
					string calendarFormat = AutoFormat;
					if (calendarFormat.IndexOf("Office") > -1)
						calendarFormat = calendarFormat.Replace("Office ", "Office");
					dropDownCalendarControl.AutoFormat = calendarFormat;
					if (dropDownCalendarControl.AutoFormat == "None")
						dropDownCalendarControl.AutoFormat = "Office2007 Blue";
                    dropDownCalendarControl.NullString = TableDescriptor.Localization.NullDateString;
					// The localized tooltip format receives the calendar's MinValue and MaxValue
					// as its {0} and {1} arguments.
					dropDownCalendarControl.ToolTip = string.Format(TableDescriptor.Localization.CalendarTooltip, dropDownCalendarControl.MinValue.ToString(), dropDownCalendarControl.MaxValue.ToString());
					GridRenderUtils.InitDDCalControlFromStyle(dropDownCalendarControl, style);
					GridRenderUtils.InitRecordEditModeControl(dropDownCalendarControl, this, gcd, gridRow);
					cell.Controls.Add(dropDownCalendarControl);
					break;
				case "CheckBox":
					if (template != null || !bCurrent || !ShouldCellBeEditable(gcd))
						break;
					CheckBox checkBox = ((GridCheckBoxCell)cell).CheckBox;
					GridRenderUtils.InitCheckBoxFromStyle(checkBox ,style);
					GridRenderUtils.InitRecordEditModeControl(checkBox, this, gcd, gridRow);
					cell.Controls.Add(checkBox);
					break;
				case "NumericUpDown":
					if (template != null || !bCurrent || !ShouldCellBeEditable(gcd))
						break;
					NumericTextBox numericTextBox = ((GridNumericTextBoxCell)cell).NumericTextBox;
					GridRenderUtils.InitNumericUpDownFromStyle(numericTextBox, style);
					GridRenderUtils.InitRecordEditModeControl(numericTextBox ,this, gcd, gridRow);
					cell.Controls.Add(numericTextBox);
					break;
				case "Currency":
					if (template != null || !bCurrent || !ShouldCellBeEditable(gcd))
						break;
					CurrencyTextBox ctb = ((GridCurrencyTextBoxCell)cell).CurrencyTextBox;
					GridRenderUtils.InitCurrencyTextBoxFromStyle(ctb, style);
					GridRenderUtils.InitRecordEditModeControl(ctb ,this, gcd, gridRow);
					cell.Controls.Add(ctb);
					break;
				case "MaskEdit":
                    // In Excel edit mode the mask is recorded before the editable check, so it is
                    // stored even for rows that get no editor. The key is the part of cellindex
                    // after the first ':'; for "a:b" it is "b". Only the first mask seen for a key
                    // is kept.
                    if (ExcelEditMode)
                    {
                        string[] cellPro = cellindex.Split(':');
                        if (!MaskCollection.ContainsKey(cellPro[1]))
                        {
                            MaskCollection.Add(cellPro[1], style.MaskEdit.Mask.ToString());
                        }
                    }
					if (template != null || !bCurrent || !ShouldCellBeEditable(gcd))
						break;
					MaskedEditTextBox maskEditTextBox = ((GridMaskedEditTextBoxCell)cell).MaskedEditTextBox;
					GridRenderUtils.InitMaskEditFromStyle(maskEditTextBox, style);
					GridRenderUtils.InitRecordEditModeControl(maskEditTextBox, this, gcd, gridRow);
					cell.Controls.Add(maskEditTextBox);
					break;
				case "ComboBox":
					if (template != null)
						break;
                    // Each combo cell stores its DataSource under the part of cellindex after the
                    // first ':'. The fixed "DM" and "VM" keys hold the display and value member,
                    // so later combo cells overwrite the values set by earlier ones.
                    if (ExcelEditMode)
                    {
                        string[] comboboxvalues = new string[4];
                        string[] comboboxCell = cellindex.Split(':');
                        comboboxvalues[0] = comboboxCell[0];
                        comboboxvalues[1] = comboboxCell[1];
                        comboboxvalues[2] = "DM";
                        comboboxvalues[3] = "VM";
                        if (!ComboBoxCollection.ContainsKey(comboboxvalues[1]))
                        {
                            ComboBoxCollection.Add(comboboxvalues[1], null);
                        }
                        ComboBoxCollection[comboboxvalues[1]] = style.DataSource;
                        ComboBoxCollection[comboboxvalues[2]] = style.DisplayMember;
                        ComboBoxCollection[comboboxvalues[3]] = style.ValueMember;
                    }	
					// Unlike ShouldCellBeEditable, this check ignores the column's ReadOnly flag.
					// && binds tighter than ||, so in inline form mode a missing FormEditCell
					// alone is enough to skip the editor.
					if (!bCurrent || !IsEditing || IsInlineFormEditMode() && FormEditCell == null)
						break;
					DerivedDropDownList ddList = (DerivedDropDownList)((GridDropDownListCell)cell).DropDownList;
					bool show;
					GridRenderUtils.FillWithChoices(ddList, style, out show);
					GridRenderUtils.InitDropDownListFromStyle(ddList, style, this.Page);
					GridRenderUtils.InitRecordEditModeControl(ddList, this, gcd, gridRow);
					cell.Controls.Add(ddList);
					break;
				// Uses the same gate as ComboBox, plus the template check.
				case "ForeignKeyCell":
					if (template != null || !bCurrent || !IsEditing || IsInlineFormEditMode() && FormEditCell == null)
						break;
					MultiColumnDropDownCombo mcddCombo = ((GridMultiColumnDropDownListCell)cell).GridDDL;
					GridRenderUtils.FillWithChoices(mcddCombo, style);
					GridRenderUtils.InitRecordEditModeControl(mcddCombo, this, gcd, gridRow);
                    // The popup container gets a solid 1-pixel black border and horizontal
                    // scrolling so wide multi-column lists stay inside it.
                    mcddCombo.Attributes.Add("NoRecalculateWidth", "1");
                    WebControl divEmpty = mcddCombo.GetService(typeof(PopupControlContainer)) as WebControl;
					divEmpty.BorderStyle = BorderStyle.Solid;
					divEmpty.BorderWidth = Unit.Pixel(1);
					divEmpty.BorderColor = Color.Black;
                    divEmpty.Style.Add(HtmlTextWriterStyle.OverflowX, "auto");
					break;
				case "RadioButton":
					if (template != null || !bCurrent || !ShouldCellBeEditable(gcd))
						break;
					DerivedRadioButtonList radioList = (DerivedRadioButtonList)((GridRadioButtonListCell)cell).RadioButtonList;
					bool val;
					GridRenderUtils.InitRadioButtonListFromStyle(radioList, style, out val);
					GridRenderUtils.InitRecordEditModeControl(radioList, this, gcd, gridRow);
					cell.Controls.Add(radioList);
					break;

				case "FilterBarCell":
					// When the filter-bar text cell is off, a one-row table holding a drop-down is
					// built. Otherwise a FilterBox is used instead.
					if (!TableDescriptor.TopLevelGroupOptions.ShowFilterBarTextCell)
					{
						System.Web.UI.WebControls.Table cellFilterTable = new System.Web.UI.WebControls.Table();
						System.Web.UI.WebControls.TableRow cellFilterRow = new System.Web.UI.WebControls.TableRow();
						cellFilterTable.Rows.Add(cellFilterRow);

						System.Web.UI.WebControls.TableCell cellFilter = new System.Web.UI.WebControls.TableCell();
						cellFilterRow.Cells.Add(cellFilter);
						// remove control borders
						cellFilter.BorderWidth = 0;

						cellFilter.HorizontalAlign = HorizontalAlign.Right;
						cellFilter.Width = Unit.Percentage(100);
						cellFilterTable.Width = Unit.Percentage(100);

						DerivedDropDownList comboFilter = new DerivedDropDownList();
						comboFilter.Width = Unit.Percentage(100);

						comboFilter.EnableViewState = false;

						bool empty = false;

						// Each flag needs both the control's TopLevelGroupOptions and the
						// descriptor's to be on. Index 0 controls the empty option and index 1
						// controls the condition entries.
						bool[] addDDLChoice = new bool[2] { TopLevelGroupOptions.ShowFilterEmptyOption && TableDescriptor.TopLevelGroupOptions.ShowFilterEmptyOption, TopLevelGroupOptions.ShowFilterBarCondition && TableDescriptor.TopLevelGroupOptions.ShowFilterBarCondition };

						GridTableFilterBarCellModel model = (GridTableFilterBarCellModel)(style.CellModel);
						model.FillWithChoices(comboFilter, style, addDDLChoice, out empty, table.TableDescriptor.Localization);

                        if (UseAutoFormat)
                        {
                            GridAutoFormatSettingBase currentFormat = OwnAutoFormatImpl.GetCurrentAutoFormat();
                            comboFilter.CssClass = currentFormat.FilterBarCellCssClass;
                            cellFilterRow.CssClass = currentFormat.FilterBarAreaCssClass;
                        }
                        else
                            GridRenderUtils.InitDropDownListFromStyle(comboFilter, style, this.Page);

						GridTableCellStyleInfoIdentity cellIdentity = style.Identity as GridTableCellStyleInfoIdentity;
						RecordFilterDescriptor filterDescriptor = cellIdentity.Table.TableDescriptor.RecordFilters[cellIdentity.Column.Name];
						object comparer = null;
						if (filterDescriptor != null)
						{
							if (filterDescriptor.Conditions.Count >= 1)
							{
								// Get Comparer to pick the right value.
								comparer = filterDescriptor.Conditions[filterDescriptor.Conditions.Count-1].CompareValue;
								if (comparer == null)
									comparer = filterDescriptor.Conditions[filterDescriptor.Conditions.Count-1].CompareText;
								
								if (comparer == System.DBNull.Value || comparer.ToString().ToLower() == "(null)")
								{
									comparer = cellIdentity.Table.TableDescriptor.Localization.FilterBarEmpty;
								}
							}
						}
						ListItem item = null;
						if (comparer != null)
						{
							item = comboFilter.Items.FindByValue(comparer.ToString());
							// A value with no matching entry selects the Custom entry when
							// conditions are shown, and the CustomSelection entry otherwise.
							if (item == null)
							{
								if (TopLevelGroupOptions.ShowFilterBarCondition)
								{
									item = comboFilter.Items.FindByValue(cellIdentity.Table.TableDescriptor.Localization.FilterBarCustom);
								}
                                else
                                {
                                    item = comboFilter.Items.FindByValue(cellIdentity.Table.TableDescriptor.Localization.FilterBarCustomSelection);
                                }

								item.Selected = true;
							}
							else
							{
								item = comboFilter.Items.FindByValue(comparer.ToString());
							}

							if (item != null)
								item.Selected = true;

						}
						else
						{
							// With no filter on the column, the FilterBarAll entry is selected if
							// the list contains one.
							item = comboFilter.Items.FindByValue(cellIdentity.Table.TableDescriptor.Localization.FilterBarAll);

							if (item != null)
								item.Selected = true;
						}

						// The drop-down ID is the row ID and the column name joined by '^'; the
						// FilterBox below uses '$' instead.
						comboFilter.ID = gridRow.ID + "^" + gcd.GetName();
						comboFilter.Attributes.Add("onchange", "EG_OnFilterBarSelChange(event)");
						if (TopLevelGroupOptions.ShowFilterBarCondition)
						{
							// prevvalue keeps the selected value on the element.
							if (item != null)
								comboFilter.Attributes.Add("prevvalue", item.Value);
							
							System.Web.UI.WebControls.LinkButton buttonCustom = new System.Web.UI.WebControls.LinkButton();
							buttonCustom.ID = "Custom" + gridRow.ID + "^" + gcd.GetName();
							buttonCustom.Text = "..."; // Localization
							buttonCustom.EnableViewState = false;
							// The "..." button sits in a second cell of the same row. Its onclick
							// returns false so the link does not post back.
							buttonCustom.Attributes.Add("onclick", "EG_OnCustomButtonClick(event);return false;");

                            if (UseAutoFormat)
                                buttonCustom.CssClass = OwnAutoFormatImpl.GetCurrentAutoFormat().CustomButtonCssClass;
                            else
                                buttonCustom.CssClass = this.CssClass + "CustomButton";

							cellFilter.Controls.Add(comboFilter);

							cellFilter = new System.Web.UI.WebControls.TableCell();
							cellFilter.Controls.Add(buttonCustom);
							cellFilterRow.Cells.Add(cellFilter);

						}
						else
						{
							cellFilter.Controls.Add(comboFilter);

							cellFilter = new System.Web.UI.WebControls.TableCell();
							cellFilterTable.Rows.Add(cellFilterRow);

						}
						cell.Controls.Add(cellFilterTable);
					}
					else
					{
						FilterBox boxFilter = new FilterBox(this, gcd, TopLevelGroupOptions.AllowActiveFilteringMode, 
							TopLevelGroupOptions.AllowExpressionFilter, TopLevelGroupOptions.ShowFilterStatusMessage, TopLevelGroupOptions.FilterStatusBarWidth, this.ClientID, TopLevelGroupOptions.FilterStatusBarCssClass);
						boxFilter.ID = gridRow.ID + "$" + gcd.GetName();
						cell.Controls.Add(boxFilter);
					}
					break;						
				case "Image":
                    if (template != null)
                        break;
					// A set ImageUrl takes priority. Otherwise the cell value is converted to an
					// image. A null conversion result leaves the cell empty, so it receives &nbsp;
					// below.
					if (style.ImageUrl != string.Empty)
					{
						System.Web.UI.WebControls.Image webImage = new System.Web.UI.WebControls.Image();
						webImage.EnableViewState = false;
						webImage.ImageUrl = style.ImageUrl;
						cell.Controls.Add(webImage);
					}
					else
					{
						// The cell value is converted to an image by ImageUtil.ConvertToImage and
						// handed to MemoryImageControl with the cell, the image size and the size
						// mode.
						object o = style.CellValue;
						System.Drawing.Image im = Syncfusion.Windows.Forms.ImageUtil.ConvertToImage(o);
						if (im != null)
						{
							MemoryImageControl imageControl = new MemoryImageControl(cell, im, style.ImageSize, style.ImageSizeMode, this.Page);
						}
					}
					break;
			}
			// Style is applied only after the content has been built. The &nbsp; check below then
			// sees any Text or controls set by the style.
			GridRenderUtils.InitCellFromStyle(cell, style, this.Page);
			
			// Empty cells get &nbsp; so the table cell still renders.
			if (cell.Text == string.Empty && cell.Controls.Count == 0)
				cell.Controls.Add(new LiteralControl("&nbsp;"));
			if (ClientSideOnContextMenu != string.Empty || ClientSideOnRecordClick != string.Empty)
            {
                // Context-menu hooks go only to data cells of record rows that have a column
                // descriptor. Header, indent, group indent, add-new and caption cells are left
                // out.
                if ((style.CellType != "RowHeaderCell")
                    && (style.CellType != "IndentCell") && (style.CellType != "ColumnHeaderCell")
                    && (style.TableCellIdentity.TableCellType != GridTableCellType.GroupIndentCell)
                    && (gridRow.DisplayElement.Kind != DisplayElementKind.AddNew)
                    && (gridRow.DisplayElement.Kind != DisplayElementKind.Caption)
                    && (gcd != null)
                    && (gridRow.Record != null))
                {
                    string cellID = string.Empty;
                    if (cell.ID == null)
                    {
                        // A cell without an ID gets the control ID, "_R", the record's source
                        // index, "_td_" and the column name. For example, grid "G1", index 4 and
                        // column "Name" give "G1_R4_td_Name".
                        cell.ID = this.ID + "_R" + gridRow.Record.GetSourceIndex() + "_td_" + gcd.GetName();
                        cellID = this.ClientID + "_R" + gridRow.Record.GetSourceIndex() + "_td_" + gcd.GetName();
                        Scripter.AddElementID(cellID);
                    }

                    // When a context-menu handler is set, the grid's client handler is attached.
                    // When only a record-click handler is set, the right click calls the client
                    // object's OnRecordRightClick instead.
                    if (ClientSideOnContextMenu != string.Empty)
                    {
                        Scripter.AddElementEvent(cellID, "oncontextmenu", "EG_OnGRContextMenu(event)", false);
                    }
                    else
                    {
						Scripter.AddElementAttribute(cellID, "oncontextmenu", string.Format("{0}.OnRecordRightClick( this, event )", this.ClientObjectID));
                    }
                }
			}
            // Only with fixed table layout outside design time, and only when the browser name
            // equals "Firefox" exactly, is cell overflow hidden.
            if (this.TableLayoutMode == TableLayoutMode.Fixed && !DesignTime && this.Page.Request.Browser.Browser == "Firefox")
			{
                cell.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
			}
		}
		/// <summary>
		/// True only while editing, when either inline form mode is off or a FormEditCell exists,
		/// and when the column is not read-only. A null descriptor counts as editable.
		/// </summary>
		private bool ShouldCellBeEditable(GridColumnDescriptor gcd)
		{
			return IsEditing && (!IsInlineFormEditMode() || FormEditCell != null) && (gcd == null || !gcd.ReadOnly);
		}

		private void InitTemplate(Control cell, ITemplate template)
		{
			// The container is added to the cell before the template is instantiated into it, so
			// the template content sits inside the cell's control tree.
			Control container = new Control();
			cell.Controls.Add(container);
			template.InstantiateIn(container);
		}

		/// <summary>
		/// Row header cells show the Dummy image, except AddNew rows, which show the new-row image.
		/// </summary>
		private void InitRowHeaderCell(WebControl cell, Element rowElem, 
			GridTableCellStyleInfo style, GridTable table)
		{
			// show the ... in the header cell
			HtmlImage himg = new HtmlImage();
			himg.Attributes.Add("alt", string.Empty);
			himg.Style.Add("overflow", "hidden");
			himg.Style.Add("vertical-align", "middle");
			himg.Src = this.Images.Dummy;
			if (rowElem.Kind == DisplayElementKind.AddNew)
				himg.Src = this.Images.GetNewRow();
			cell.Controls.Add(himg);
		}
		
		/// <summary>
		/// Creates the header button from the style's text and image. With auto format the inner
		/// label gets the style class plus "Text", so "Hdr" gives "HdrText". At design time inline
		/// column-header attributes are used instead. Otherwise the class is applied only when the
		/// style has one.
		/// </summary>
		private HeaderControl CreateHeaderControl(GridTableCellStyleInfo style, VerticalAlign vAlign, GridColumnDescriptor gcd, bool isGrouped, GridTable table, string key)
		{
			HeaderControl result = CreateHeaderControl(style.Text, style.ImageUrl, vAlign, gcd, isGrouped, table, key);
            if (UseAutoFormat)
                result.SetCssToInnerLabel(string.Format("{0}Text", style.CssClass));
            else if (DesignTime)
                AddStyleAttributes(result.Style, GetColumnHeaderStyleAttributes());
            else if (!string.IsNullOrEmpty(style.CssClass))
                result.SetCssToInnerLabel(string.Format("{0}Text", style.CssClass));
            return result;
		}
		
		/// <summary>
		/// Sets width, alignment and text, then the sorting image. An ungrouped column uses its
		/// SortedColumns entry if it has one; a grouped column uses its GroupedColumns sort
		/// direction. A non-empty imageUrl overrides either.
		/// </summary>
		private HeaderControl CreateHeaderControl(
			string text,
			string imageUrl, 
			VerticalAlign vAlign,
			GridColumnDescriptor gcd,
			bool isGrouped,
			GridTable table, 
            string key)
		{
			// create a header button control
			HeaderControl hcHeaderButton = new HeaderControl(this, key);
            if (!isGrouped)
                hcHeaderButton.ColumnWidth = gcd.Width;
            hcHeaderButton.VerticalAlign = vAlign;
			hcHeaderButton.Text = text;
			
			if (gcd != null)
			{
				if (!isGrouped)
				{
					if (gcd.TableDescriptor.SortedColumns[gcd.MappingName] != null)
						hcHeaderButton.SortingImgSrc = GetSortImage(gcd.TableDescriptor.SortedColumns[gcd.MappingName].SortDirection);
				}
				else
				{
					hcHeaderButton.SortingImgSrc = GetSortImage(table.TableDescriptor.GroupedColumns[gcd.MappingName].SortDirection);
				}
			}
			if (imageUrl != null && imageUrl != string.Empty)
			{
				hcHeaderButton.SortingImgSrc = imageUrl;
			}
						
			// add grouping indicator button
			if (ShowHeaderGroupingIndicators && gcd.AllowGroupByColumn && isGrouped != false)
			{
				hcHeaderButton.GroupingBtnId = this.ID.ToString() + "+" + Utils.GetGroupButtonKey(table, gcd) + "~GA";
				hcHeaderButton.GroupingBtnOnClick = "EG_OnGBCl(event)";
				hcHeaderButton.GroupingImgSrc = !isGrouped ? this.Images.Grouped : this.Images.Ungrouped;
                hcHeaderButton.GroupingBtnClass = this.ID + "GB";
			}
			else if (ShowHeaderGroupingIndicators && gcd.AllowGroupByColumn && hcHeaderButton.SortingImgSrc != string.Empty)
			{
				hcHeaderButton.GroupingBtnId = this.ID.ToString() + "+" + Utils.GetGroupButtonKey(table, gcd);
				hcHeaderButton.GroupingBtnOnClick = "EG_OnGBCl(event)";
				hcHeaderButton.GroupingImgSrc = this.Images.Ungrouped;
				hcHeaderButton.GroupingBtnClass = this.ID + "GB";
			}
			else if (ShowHeaderGroupingIndicators && gcd.AllowGroupByColumn)
			{
				hcHeaderButton.GroupingBtnId = this.ID.ToString() + "+" + Utils.GetGroupButtonKey(table, gcd);
				hcHeaderButton.GroupingBtnOnClick = "EG_OnGBCl(event)";
				hcHeaderButton.GroupingImgSrc = !isGrouped ? this.Images.Grouped : this.Images.Ungrouped;
                hcHeaderButton.GroupingBtnClass = this.ID + "GB";
			}
			hcHeaderButton.Width = Unit.Percentage(100);

			hcHeaderButton.EnsureControls();

			return hcHeaderButton;
		}
	}
}
