/*
 * Static helpers that turn grid cell style settings into ASP.NET web control settings while a
 * grouping grid renders. InitCellFromStyle sets a cell's text, ApplyStyle then copies colors,
 * font, alignment, background image, margins and padding, and SetCellStyleFromGridBorderStyle
 * finishes the borders by writing one shorthand for what all four sides share and per-side rules
 * for the rest. The Init and FillWithChoices methods prepare editing controls and load the cell
 * value into them unless the cell belongs to the add-new record row. Choice lists come from
 * GetStyleDataSource, and standard values taken from type converters are cached in a static table
 * shared by every caller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Grouping;
using Syncfusion.Drawing;
using System.Globalization;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Styles ;
using BorderStyle = System.Web.UI.WebControls.BorderStyle;


namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	public class GridRenderUtils
	{
		/// <summary>
		/// Cache of standard value lists. The key is the converter type name plus "@" plus the
		/// property type name. Because the table is static, entries persist and are shared by all
		/// requests, and nothing in this class removes them.
		/// </summary>
		static Hashtable collectionToIListTable= new Hashtable();	
		/// <summary>
		/// GetBorderStyleFromGBS
		/// </summary>
		/// <param name="gbs">GBS</param>
		/// <returns>Border Style</returns>
		public static BorderStyle GetBorderStyleFromGBS(GridBorderStyle gbs)
		{
			// DashDot and DashDotDot have no web equivalent, so they fall back to Dashed. Standard
			// and any unlisted value render as Solid.
			switch (gbs)
			{
				case GridBorderStyle.Dashed:
				case GridBorderStyle.DashDot:
				case GridBorderStyle.DashDotDot:
					return BorderStyle.Dashed;
				case GridBorderStyle.Dotted:
					return BorderStyle.Dotted;
				case GridBorderStyle.None:
					return BorderStyle.None;
				case GridBorderStyle.NotSet:
					return BorderStyle.NotSet;
				case GridBorderStyle.Solid:
					return BorderStyle.Solid;
				case GridBorderStyle.Standard:
					return BorderStyle.Solid;
				default:
					return BorderStyle.Solid;
			}
		}

		/// <summary>
		/// GetVAFromGVA
		/// </summary>
		/// <param name="gva">GVA</param>
		/// <returns>Vertical Align</returns>
		public static VerticalAlign GetVAFromGVA(GridVerticalAlignment gva)
		{
			// Any value other than Top, Middle and Bottom maps to Middle.
			switch (gva)
			{
				case GridVerticalAlignment.Top:
					return VerticalAlign.Top;
				case GridVerticalAlignment.Middle:
					return VerticalAlign.Middle;
				case GridVerticalAlignment.Bottom:
					return VerticalAlign.Bottom;
				default:
					return VerticalAlign.Middle;
			}
		}

		/// <summary>
		/// SetCellPaddingFromGridTextMargins
		/// </summary>
		/// <param name="cell">TableCell</param>
		/// <param name="style">style</param>
		public static void SetCellPaddingFromGridTextMargins(TableCell cell , GridTableCellStyleInfo style)
		{
			// GetAllTextMargins returns the shared margin when all four sides match, or -1 when
			// they differ.
			int textmargin = GetAllTextMargins(style);
			if( textmargin != -1) 
			{
				// A uniform margin of 1 writes no padding rule, so 1 acts as the default. For
				// example, all sides 3 gives padding:3px, while all sides 1 writes nothing.
				if (textmargin != 1) 
				{
						cell.Style.Add("padding", textmargin.ToString() + "px");
				}
			}
			else 
			{
				// The variable is reused as the default value of 1, and only sides that differ
				// from it get their own rule. For example, Left=4 with the other sides at 1 writes
				// only padding-left:4px.
				textmargin = 1;
					
				if( style.TextMargins.Left !=  textmargin)
					cell.Style.Add("padding-left", ((int)style.TextMargins.Left).ToString() + "px");
                                    
				if (style.TextMargins.Top !=  textmargin ) 
					cell.Style.Add("padding-top", ((int)style.TextMargins.Top).ToString() + "px");
                                    
				if( style.TextMargins.Bottom !=  textmargin ) 
					cell.Style.Add("padding-bottom", ((int)style.TextMargins.Bottom).ToString() + "px");
                                   
				if( style.TextMargins.Right !=  textmargin ) 
					cell.Style.Add("padding-right", ((int)style.TextMargins.Right).ToString() + "px");
                                   
			}
		}

		/// <summary>
		/// SetCellMarginsFromGridBorderMargins
		/// </summary>
		/// <param name="cell">TableCell</param>
		/// <param name="style">style</param>
		public static void SetCellMarginsFromGridBorderMargins(TableCell cell ,GridTableCellStyleInfo style)
		{
			// Same pattern as the padding helper, but the default here is 0. A result of -1 means
			// the sides differ, and 0 means no margin rule is written.
			int border = GetAllBorderMargins(style);
				
			if( border != -1) 
			{
				if (border != 0) 
				{
					cell.Style.Add("margin", border.ToString() + "px");
				}
			}
			else 
			{
				// Each side other than zero gets its own margin rule. For example, Top=2 with the
				// others at 0 adds only margin-top:2px.
				border = 0;
				if( style.BorderMargins.Left !=  border ) 
					cell.Style.Add("margin-left", style.BorderMargins.Left.ToString() + "px");
                                    
				if (style.BorderMargins.Top !=  border ) 
					cell.Style.Add("margin-top", style.BorderMargins.Top.ToString() + "px");
                                    
				if( style.BorderMargins.Bottom !=  border )
					cell.Style.Add("margin-bottom", style.BorderMargins.Bottom.ToString() + "px");
                                   
				if( style.BorderMargins.Right !=  border ) 
					cell.Style.Add("margin-right", style.BorderMargins.Right.ToString() + "px");
                                    
			}
		}
		
		/// <summary>
		/// SetCellStyleFromGridBorderStyle
		/// </summary>
		/// <param name="cell">TableCell</param>
		/// <param name="style">style</param>
		public static void SetCellStyleFromGridBorderStyle(TableCell cell , GridTableCellStyleInfo style)
		{
			// GetAllBorderInfo keeps only the style, color and weight that are equal on all four
			// sides. If any side is empty, it returns GridBorder.Empty.
			GridBorder allBorderInfo = GetAllBorderInfo(style);

			cell.BorderStyle = GetBorderStyleFromGBS(allBorderInfo.Style);

			// Color and width are applied only when the common style maps to something other than
			// NotSet. A border with mixed styles therefore leaves the cell's shorthand unset.
			if (cell.BorderStyle != BorderStyle.NotSet)
				cell.BorderColor = allBorderInfo.Color;

			if (cell.BorderStyle != BorderStyle.NotSet)
				cell.BorderWidth = new Unit(allBorderInfo.Width);
	  
			// A side that has its own style and differs from the shared border is written as a
			// per-side CSS rule. That rule overrides the shorthand for that side.
			if (style.Borders.Top.Style != GridBorderStyle.NotSet && style.Borders.Top != allBorderInfo) 
			{
				SetPartialBorderStyleExcludingAllBorder(cell , style.Borders.Top , "top");
			}
			
			if (style.Borders.Left.Style != GridBorderStyle.NotSet && style.Borders.Left != allBorderInfo) 
			{
				SetPartialBorderStyleExcludingAllBorder(cell , style.Borders.Left , "left");
			}	
			
			if (style.Borders.Right.Style != GridBorderStyle.NotSet && style.Borders.Right != allBorderInfo) 
			{
				SetPartialBorderStyleExcludingAllBorder(cell , style.Borders.Right , "right");
			}				

			if (style.Borders.Bottom.Style != GridBorderStyle.NotSet && style.Borders.Bottom != allBorderInfo) 
			{
				SetPartialBorderStyleExcludingAllBorder(cell , style.Borders.Bottom , "bottom");
			}				

		}

		

		/// <summary>
		/// Determines whether the style belongs to an add-new record field cell
		/// </summary>
		/// <param name="style">style</param>
		internal static bool IsAddNewCell(Syncfusion.Windows.Forms.Grid.GridStyleInfo style)
		{
			// The identity is cast directly, so the style must carry a
			// GridTableCellStyleInfoIdentity or the cast throws InvalidCastException.
			return ((GridTableCellStyleInfoIdentity)style.Identity).TableCellType == GridTableCellType.AddNewRecordFieldCell;
		}

		/// <summary>
		/// Init Numeric Up From Style
		/// </summary>
		/// <param name="ntb">NumericTextBox</param>
		/// <param name="style">style</param>
		internal static void InitNumericUpDownFromStyle(NumericTextBox ntb, Syncfusion.Windows.Forms.Grid.GridStyleInfo style)
		{
			// Range and step always come from the style, even for the add-new row.
			ntb.MinValue = (double) style.NumericUpDown.Minimum;
			ntb.MaxValue = (double) style.NumericUpDown.Maximum;
			ntb.IncrementStep = (float) style.NumericUpDown.Step;
			
			if (!IsAddNewCell(style))
			{

				// The value is first converted with the double converter from its runtime type. If
				// that converter cannot read the type, the converter of the declared cell value
				// type is tried instead. A null value leaves Value untouched.
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(double));
				if (style.CellValue != null && converter.CanConvertFrom(style.CellValue.GetType()))
					ntb.Value = (double) converter.ConvertFrom(style.CellValue);
				else if (style.CellValue != null)
				{
					converter = TypeDescriptor.GetConverter(style.CellValueType);
					if (converter.CanConvertTo(typeof(double)))
						ntb.Value = (double) converter.ConvertTo(style.CellValue , typeof(double));
				}
	
				//添加属性值
				ntb.Attributes.Add("NoRecalculateWidth" , "1");
			}
 	
		}

		/// <summary>
		/// Init Mask From Style
		/// </summary>
		/// <param name="metb">MaskedEditTextBox</param>
		/// <param name="style">style</param>
		internal static void InitMaskEditFromStyle(MaskedEditTextBox metb, Syncfusion.Windows.Forms.Grid.GridStyleInfo style)
		{
			// The mask is set for every cell, but the prompt character and the formatted value are
			// set only for existing records, so the add-new row starts empty.
			metb.Mask = style.MaskEdit.Mask;

			if (!IsAddNewCell(style))
			{				
				metb.PassivePromptCharacter = '_';
				metb.Value = style.FormattedText;
			}			
			//添加属性值
			metb.Attributes.Add("NoRecalculateWidth" , "1");

	
		}

		/// <summary>
		/// Loads the cell value into a currency box, using the same two-step conversion as
		/// InitNumericUpDownFromStyle. Like the mask initializer and unlike the numeric one, it
		/// adds the NoRecalculateWidth attribute for the add-new row too.
		/// </summary>
		internal static void InitCurrencyTextBoxFromStyle(CurrencyTextBox ctb, Syncfusion.Windows.Forms.Grid.GridStyleInfo style)
		{
			if (!IsAddNewCell(style))
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(double));
				if (style.CellValue != null && converter.CanConvertFrom(style.CellValue.GetType()))
					ctb.Value = (double) converter.ConvertFrom(style.CellValue);
				else if (style.CellValue != null)
				{
					converter = TypeDescriptor.GetConverter(style.CellValueType);
					if (converter.CanConvertTo(typeof(double)))
						ctb.Value = (double) converter.ConvertTo(style.CellValue , typeof(double));
				}
			}
			//添加属性值
			ctb.Attributes.Add("NoRecalculateWidth" , "1");
		}


		/// <summary>
		/// Prepares a drop-down calendar that accepts a null date. Null values, DBNull values and
		/// add-new cells show no date, and other cells parse the style's display text.
		/// </summary>
		internal static void InitDDCalControlFromStyle(DropDownCalendarControl ddCal, Syncfusion.Windows.Forms.Grid.GridStyleInfo style)
		{
			ddCal.EnableNullDate = true;
			ddCal.EnableNullKeys = true;
			
			if (!IsAddNewCell(style)) 
			{

				if (style.CellValue == null || style.CellValue == System.DBNull.Value) 
				{
					ddCal.IsNullDate = true;
				}
				else 
				{				
		
					// The display text is parsed rather than the raw value, using the current
					// culture. Text that DateTime.Parse cannot read throws FormatException.
					DateTime dt = DateTime.Parse(style.Text);
					ddCal.Value = dt;
				}
			}
			else
				ddCal.IsNullDate = true;

			//添加属性值
			ddCal.Attributes.Add("NoRecalculateWidth" , "1");
			// The display format is copied in every branch, after the value has been set.
			ddCal.CustomFormat = style.Format;	
 
		}

		/// <summary>
		/// Binds a radio button list to the style's choices and selects the current text. The
		/// exclusive output reports whether the style limits input to the list.
		/// </summary>
		internal static void InitRadioButtonListFromStyle(DerivedRadioButtonList rbList, Syncfusion.Windows.Forms.Grid.GridStyleInfo style, 
			out bool exclusive)
		{
			exclusive = style.ExclusiveChoiceList;
			
			object dataSource = GetStyleDataSource(style);
			if (dataSource != null)
			{
				// The list is rebound only when the data source or the display field has changed.
				// DataSource is cleared first so the field names can be changed before the new
				// source is assigned.
				if (dataSource != rbList.DataSource || rbList.DataTextField != style.DisplayMember)
				{
					rbList.DataSource = null;
					rbList.DataTextField = style.DisplayMember;
					rbList.DataValueField = style.ValueMember;
					
					rbList.DataSource = dataSource;
				}
			}
			// The selection is matched against the cell's text, not its raw value.
			if (!IsAddNewCell(style))
			{
				rbList.MySelectedValue = style.Text;
			}
		}

		/// <summary>
		/// Init CheckBox From GridStyle
		/// </summary>
		/// <param name="checkBox">CheckBox</param>
		/// <param name="style">style</param>
		internal static void InitCheckBoxFromStyle(System.Web.UI.WebControls.CheckBox checkBox , Syncfusion.Windows.Forms.Grid.GridStyleInfo style)
		{
			// The culture is used only for the case-insensitive comparison below.
			CultureInfo ci = style.GetCulture(true);
			// Re-enable the checkbox
			if (!checkBox.Enabled)
				checkBox.Enabled = true;
			// The checked value defaults to "1". It is replaced by
			// ReadOnlyCheckBoxOptions.CheckedValue when those options exist and that value is set
			// and non-empty.
			string checkedValue = "1";

			string tmp = string.Empty;
			GridCheckBoxCellInfo info = style.ReadOnlyCheckBoxOptions;
			if (info != null)
			{
				if (info.CheckedValue != null)
					tmp = info.CheckedValue;
			}

			if (GridUtil.IsEmpty(tmp))
				tmp = "1";

			if (!GridUtil.IsEmpty(tmp))
				checkedValue = tmp;

			// get text
			string text = style.Text;

			// set value
			if (text.ToLower(ci) == checkedValue.ToLower(ci))
			{
				// Matching text checks the box; for example, "TRUE" matches a checked value of
				// "true". Any other text, including empty text, clears it.
				checkBox.Checked = true;
			}
			else 
			{
					checkBox.Checked = false;
			}
		}

		/// <summary>
		/// get Transformed Field Value
		/// </summary>
		/// <param name="fieldValue">fieldValue</param>
		/// <param name="fd">FieldDescriptor</param>
		internal static object GetTransformedFieldValue(object fieldValue, FieldDescriptor fd)
		{
			// Only bool fields are transformed: null becomes false and the posted checkbox string
			// "on" becomes true. Any other value, including "off" and values of other field types,
			// is returned as is.
			Type t = fd.GetPropertyType();
			if (t == typeof(bool))
			{
				if (fieldValue == null)
					return false;
				if (fieldValue.ToString() == "on")
					return true;
				else
					return fieldValue;
			}
			if (fieldValue == null)
				return null;
			return fieldValue;
		}

		/// <summary>
		/// Fill MultiColumn DropDown With Choices
		/// </summary>
		/// <param name="ddl">MultiColumnDropDownCombo</param>
		/// <param name="style">style</param>
		internal static void FillWithChoices(MultiColumnDropDownCombo ddl, Syncfusion.Windows.Forms.Grid.GridStyleInfo style)
		{
			// Columns and data are rebuilt only when a source exists and differs from the one
			// already bound.
			object dataSource = GetStyleDataSource(style);
			if (dataSource != null && dataSource != ddl.DataSource)
			{
				ddl.DataSource = dataSource;
				// The style must be a GridTableCellStyleInfo whose identity has a column.
				GridTableCellStyleInfo s = style as GridTableCellStyleInfo;
				GridTableCellStyleInfoIdentity info = s.TableCellIdentity;
				GridColumnDescriptor colDescriptor = info.Column;
				FieldDescriptor fieldDescriptor = colDescriptor.FieldDescriptor;

				if (fieldDescriptor != null)
				{
					// The field's relation is cast to GridRelationDescriptor to reach the child
					// table's columns, primary keys and relation keys.
					GridRelationDescriptor relDescriptor = (GridRelationDescriptor)fieldDescriptor.GetRelation();
				
					String name = fieldDescriptor.GetRelatedDescriptor().MappingName;
					// The text format shows the related field's mapping name in braces; for
					// example, mapping name Name gives "{Name}".
					ddl.DataTextFormatField = "{"+ name+"}";

					// j is the index of the added column that holds the child key field. It is
					// used to find the row that matches the cell value, and it stays 0 when no
					// child column is visible.
					int j = 0;

					if (relDescriptor.ChildTableDescriptor.VisibleColumns.Count > 0)
					{
						int columnIndex = 0;
						string childKeyField = relDescriptor.RelationKeys[0].ChildKeyFieldName;
						// Only visible or primary key columns are added. A hidden primary key
						// still gets a column so it can become DataKeyField. columnIndex counts
						// only added columns; for example, with A visible, B hidden and not a key,
						// and C visible and the child key, C gets index 1.
						foreach (GridColumnDescriptor column in relDescriptor.ChildTableDescriptor.Columns)
						{
							name = column.Name;
							bool isVisible = relDescriptor.ChildTableDescriptor.VisibleColumns.Contains(name);
							bool isPrimaryKey = relDescriptor.ChildTableDescriptor.PrimaryKeyColumns.Contains(name);
							if (isVisible || isPrimaryKey)
							{
								BoundColumn boundColumn = new BoundColumn();
								boundColumn.HeaderText = name;
								boundColumn.DataField = name;
								boundColumn.Visible = isVisible;
								ddl.Columns.Add(boundColumn);
								if (isPrimaryKey)
									ddl.DataGrid.DataKeyField = name;
								if (name == childKeyField)
									j = columnIndex;
								columnIndex++;
							}
						}
						// Automatic column generation is turned off only when explicit columns
						// were built.
						ddl.AutoGenerateColumns = false;
					}
					ddl.DataBind();


					int ii = ddl.Items.Count;
					// Selects the first row whose text in column j equals the cell value's string.
					// If no row matches, the selection is left unchanged.
					string val = style.CellValue.ToString();
					for (int i=0; i < ii; i++)
					{
						DataGridItem dgi = ddl.Items[i];
						string localVal = dgi.Cells[j].Text.ToString();
						if (val == localVal)
						{
							ddl.SelectedIndex = i;
							break;
						}
					}
				
				}
			}

		}

		/// <summary>
		/// Binds a drop-down list to the style's choices using the same rule as the radio list, but
		/// it also rebinds when the value field changes.
		/// </summary>
		internal static void FillWithChoices(DerivedDropDownList listBox, Syncfusion.Windows.Forms.Grid.GridStyleInfo style,
			out bool exclusive)
		{
			exclusive = style.ExclusiveChoiceList;
			
			object dataSource = GetStyleDataSource(style);
			if (dataSource != null)
			{
				if (dataSource != listBox.DataSource || listBox.DataTextField != style.DisplayMember || listBox.DataValueField !=  style.ValueMember)
				{
					// For the add-new row, a blank item is placed first. AppendDataBoundItems
					// keeps existing items during DataBind, so the new record starts with no
					// choice selected.
					if (((GridTableCellStyleInfo)style).TableCellIdentity.TableCellType == GridTableCellType.AddNewRecordFieldCell)
					{
						listBox.AppendDataBoundItems = true;
						listBox.Items.Add(string.Empty);
					}
					listBox.DataSource = null;
					listBox.DataTextField = style.DisplayMember;
					listBox.DataValueField = style.ValueMember;
					listBox.DataSource = dataSource;
				}
			}
			if (!IsAddNewCell(style))
			{
				listBox.MySelectedValue = style.Text;
			}
		}

		/// <summary>
		/// Init Record Edit ModeControl
		/// </summary>
		/// <param name="control">WebControl</param>
		/// <param name="gridControl">gridControl</param>
		/// <param name="gcd">DescriptorBase</param>
		/// <param name="gridRow">gridRow</param>
		internal static void InitRecordEditModeControl(WebControl control, GridGroupingControl gridControl, 
			DescriptorBase gcd, GridRow gridRow)
		{
			// Editing controls take the grid's tab index. They also stop click and mouse-move
			// events from bubbling, so the row's own handlers do not receive them.
			control.TabIndex = gridControl.TabIndex;

			// Outside a record row the control fills the cell width; inside a record row its width
			// is set to 1 pixel.
			if (gridRow.DisplayElement.Kind != DisplayElementKind.Record)
				control.Width = Unit.Percentage(100);
			else 
				control.Width = Unit.Pixel(1);

			control.Attributes.Add("onclick" , "event.cancelBubble = true;" );
			control.Attributes.Add("onmousemove" , "event.cancelBubble = true;" );
			
			// The ID joins the row ID and the descriptor name with spaces removed. For example,
			// row "r5" and column "Unit Price" give "r5^UnitPrice".
			if (gcd != null)
				control.ID = gridRow.ID + "^" + gcd.GetName().Replace(" " , "");

		}
        /// <summary>
        /// Init Cell From Style
        /// </summary>
        /// <param name="cell">TableCell</param>
        /// <param name="style">style</param>
        /// <param name="page">page</param>
        internal static void InitCellFromStyle(TableCell cell ,GridTableCellStyleInfo style , Page page)
        {
            // Text is filled only when the cell has no child controls, so it never replaces a
            // control already placed in the cell.
            if (cell.Controls.Count == 0)
            {
                // Bool values show the localized checked or unchecked string, and empty text
                // leaves the cell blank. Convert.ToBoolean throws on text that is not a boolean
                // string.
                if (style.CellValueType == typeof(bool))
                {
                    if (!String.IsNullOrEmpty(style.FormattedText))
                    {
                        if (Convert.ToBoolean(style.FormattedText))
                            cell.Text = style.TableCellIdentity.Table.TableDescriptor.Localization.Checked;
                        else
                            cell.Text = style.TableCellIdentity.Table.TableDescriptor.Localization.UnChecked;
                    }
                    else
                        cell.Text = String.Empty;
                }
                else
                    cell.Text = style.FormattedText;
            }

            if (style.HasCellTipText)
                cell.ToolTip = style.CellTipText;

            if (style.HasWrapText)
                cell.Wrap = style.WrapText;


            // ApplyStyle runs after the text is set because it may rewrite that text. Borders are
            // applied last, so the per-side rules follow the shorthand.
            ApplyStyle(cell, style, page);

            if (style.HasBorders)
                SetCellStyleFromGridBorderStyle(cell , style);
        }

		/// <summary>
		/// Init DropDownList From Style
		/// </summary>
		/// <param name="ddl">DropDownList</param>
		/// <param name="style">style</param>
		/// <param name="page">page</param>
		internal static void InitDropDownListFromStyle(DropDownList ddl, GridTableCellStyleInfo style , Page page)
		{

			// Colors and font are copied only when the style has no CSS class, so a class can
			// control how the list looks.
			if (style.CssClass == "")
			{
                ddl.BackColor = style.BackColor;
                ddl.ForeColor = style.TextColor;
			  	InitDropDownListFromGridFont(ddl, style.Font);
			}
		}

		/// <summary>
		/// GetStyleDataSource
		/// </summary>
		/// <param name="style">style</param>
		private static object GetStyleDataSource(Syncfusion.Windows.Forms.Grid.GridStyleInfo style)
		{
				// Choices are picked in order: a non-empty ChoiceList, then the style's
				// DataSource, then a source derived from the column's field. The result is null
				// when none of these applies.
				object dataSource = null;

				if (style.ChoiceList != null && style.ChoiceList.Count > 0)
				{
					dataSource = style.ChoiceList;
				}
				else if (style.DataSource != null)
				{
					dataSource = style.DataSource;
				}
				else
				{
					// This fallback needs a table cell style whose display element has a parent
					// record.
					GridTableCellStyleInfo s = style as GridTableCellStyleInfo;
					GridTableCellStyleInfoIdentity info = s.TableCellIdentity;
					Element displayElement = info.DisplayElement;
					Record parentRecord =  displayElement.ParentRecord;
					Syncfusion.Grouping.Table table = parentRecord.ParentTable;
					GridColumnDescriptor colDescriptor = info.Column;
					FieldDescriptor fieldDescriptor = colDescriptor.FieldDescriptor;
				
					if (fieldDescriptor != null)
					{
						RelationDescriptor relDescriptor = fieldDescriptor.GetRelation();
						bool bNestedComplexProperty = fieldDescriptor.IsRelatedField();
					
						if (bNestedComplexProperty)
						{
							// need special case here:
							// if complex property exposes a list of items
							// and the controls will normally not use type
							// converter because complex properties
							// should support TypeConverter.CanConvertTo(typeof(string)) = false
							if (fieldDescriptor.IsComplexPropertyField())
							{
								// A complex property field binds to all records in the top-level
								// group of the related table.
								dataSource = ((GridTable)table.RelatedTables[relDescriptor.Name]).TopLevelGroup.GroupTypedListRecords;
							}
							else
							{
								// get related child table this record.
								if (relDescriptor.RelationKind == RelationKind.ForeignKeyReference)
								{
									// A foreign key reference uses the child table that is related
									// to this specific record.
									ChildTable childTable = parentRecord.GetRelatedChildTable(relDescriptor);
									
									dataSource = childTable.GroupTypedListRecords;
								}
								else       
								{
									// Other relation kinds need at least one key; with no keys,
									// the source stays null.
									if (relDescriptor.RelationKeys.Count > 0)
									{
										// this is a 1-n or m-n relationship
										FieldDescriptor relatedFieldDescriptor = fieldDescriptor.GetRelatedDescriptor();
										string nameField = relDescriptor.RelationKeys[relDescriptor.RelationKeys.Count - 1].ParentKeyField;


										// pass the required number of key values.
										GridTable childTable = (GridTable)table.RelatedTables[relDescriptor.Name];
										if (childTable != null)
										{
											// With a single key, the whole related table is
											// offered.
											if (relDescriptor.RelationKeys.Count == 1)
											{
												// single-key relationship
												dataSource = childTable.TopLevelGroup.GroupTypedListRecords;
											}
											else
											{
												// composite key relationship
												object [] keyValues = new object[relDescriptor.RelationKeys.Count - 1];
												// With n keys, the first n-1 parent key values
												// select a nested child table, and the last key is
												// left to the choice. For example, keys Country,
												// Region and City read Country and Region from the
												// record and list the cities under that pair.
												for (int i = 0; i < relDescriptor.RelationKeys.Count - 1; i++)
												{
													keyValues[i] = parentRecord.GetValue(relDescriptor.RelationKeys[i].ParentKeyField);
												}
												ChildTable childChildTable = childTable.AddChildTableIfNotExists(keyValues);

												dataSource = childChildTable.GroupTypedListRecords;
											}
										}
									}
								}
							}
						}
						else
						{
							// A field with no relation falls back to its converter's standard
							// values, such as enum members, when the converter can convert to
							// string and supports standard values.
							PropertyDescriptor pd = fieldDescriptor.GetPropertyDescriptor();
							
							if (pd != null && pd.Converter != null && pd.Converter.CanConvertTo(typeof(string)) && pd.Converter.GetStandardValuesSupported())
							{
								dataSource = GetCachedStandardValues(pd.Converter, pd.PropertyType);
							}
						}
					}
				}
                return dataSource;
		}

		/// <summary>
		/// Prefers the property descriptor's converter, then the converter for the cell value type,
		/// and otherwise returns null.
		/// </summary>
		private static TypeConverter GetTypeConverter(Syncfusion.Windows.Forms.Grid.GridStyleInfo style)
		{
			PropertyDescriptor pd = style.PropertyDescriptor;
			if (pd != null)
				return pd.Converter;

			Type itemType = style.CellValueType;
			if (itemType != null)
				return TypeDescriptor.GetConverter(itemType);

			return null;
		}

		/// <summary>
		/// Builds the standard value list once per converter and property type pair, then returns
		/// that same cached instance to every later caller. It returns null when the converter is
		/// null or has no standard values.
		/// </summary>
		private static GridPropertyStandardValuesList GetCachedStandardValues(TypeConverter converter, Type propertyType)
		{
			if (converter != null && converter.GetStandardValuesSupported())
			{
				string key = converter.GetType().FullName + "@" + propertyType.FullName;
				
				if (collectionToIListTable.Contains(key))
					return collectionToIListTable[key] as GridPropertyStandardValuesList;
				
				ICollection valueCollection = converter.GetStandardValues();
				GridPropertyStandardValuesList items = new GridPropertyStandardValuesList("Value", propertyType);
				items.AddRange(valueCollection);
				collectionToIListTable[key] = items;
				return items;
			}

			return null;
		}


		/// <summary>
		/// Any unlisted alignment falls back to Left.
		/// </summary>
		private static HorizontalAlign GetHAFromGHA(GridHorizontalAlignment gha)
		{
			switch (gha)
			{
				case GridHorizontalAlignment.Left:
					return HorizontalAlign.Left;
				case GridHorizontalAlignment.Right:
					return HorizontalAlign.Right;
				case GridHorizontalAlignment.Center:
					return HorizontalAlign.Center;
				default:
					return HorizontalAlign.Left;
			}
		}
		
		/// <summary>
		/// The key is the brush hash code followed by each gradient color name. For example, hash
		/// 123 with colors Red and Blue gives "123RedBlue".
		/// </summary>
		private static string GetBrushInfoKey(BrushInfo bi)
		{
			int keyCode = bi.GetHashCode();
			string k = keyCode.ToString();
            
			foreach(Color cl in bi.GradientColors)
			{
				k += cl.Name;
			}
			return k;
		}

		private static void SetBackgroundImageFromStyle(TableCell cell , GridTableCellStyleInfo style , Page page)
		{
			ImageHolder ih = null;
			System.Drawing.Image img = null;
			object imgKey = null;
			string repeatStyle = string.Empty;
			
			// A background image takes precedence over a gradient interior, and only one of them
			// is rendered.
			if (style.BackgroundImage != null)
			{
				imgKey = style.BackgroundImage;
				// A holder returned for the key is reused; an image is created only when none is
				// returned.
				ih = ImageHolder.GetImage(imgKey);
				if (ih == null)
					img = style.BackgroundImage;
			}
			else if (style.Interior.Style == BrushStyle.Gradient)
			{
				imgKey = GetBrushInfoKey(style.Interior);
				ih = ImageHolder.GetImage(imgKey);
				if (ih == null)
				{
					int width = 0;
					int height = 0;
					// Forward diagonal gradients are drawn at 1000x10 and repeated vertically. All
					// other gradients are drawn at 10x50 and repeated horizontally.
					if (style.Interior.GradientStyle == GradientStyle.ForwardDiagonal)
					{
						width = 1000; 
						height = 10;
						repeatStyle = "repeat-y";
					}
					else
					{
						width = 10; 
						height = 50;
						repeatStyle = "repeat-x";
					}
					
					// The gradient is painted into a 16-bit bitmap at 96 DPI, saved as BMP into a
					// memory stream, and the image is reloaded from that stream.
					Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format16bppRgb565);
					bitmap.SetResolution(96, 96);
					Graphics g = Graphics.FromImage(bitmap);
					BrushPaint.FillRectangle(g, new Rectangle(new Point(0,0), bitmap.Size), style.Interior);
					g.Dispose();
					System.IO.MemoryStream ms = new System.IO.MemoryStream();
					bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
					ms.Position = 0L;
					img = System.Drawing.Image.FromStream(ms);
				}
			}
			
			// A new holder is created with the same key that was used for the lookup above.
			if (ih == null && img != null)
				ih = new ImageHolder(img, img.Size, page, imgKey);            
			
			if (ih != null)
			{
				ih.RenderAsCellBG(cell);
				// The repeat direction is set only in the gradient-drawing branch and stays empty
				// otherwise.
				cell.Style.Add("BACKGROUND-REPEAT", repeatStyle);
			}
		}

		private static void ApplyStyle(TableCell cell ,GridTableCellStyleInfo style , Page page)
		{
			// A CSS class replaces the explicit back color. An interior set on the style still
			// writes the back color and sets background-image to none.
			if (style.HasCssClass)
					cell.CssClass = style.CssClass;
			else
				cell.BackColor = style.BackColor;


			if (style.HasInterior)
			{
				cell.BackColor = style.BackColor;
				cell.Style.Add ("background-image", "none");
			}
			if (style.HasFont)
				InitCellFromGridFont(cell, style.Font);

			if (style.HasTextColor)
				cell.ForeColor = style.TextColor;

			if (style.HasBackgroundImage)
				SetBackgroundImageFromStyle(cell, style, page);

			if (style.HasHorizontalAlignment)
				cell.HorizontalAlign = GetHAFromGHA(style.HorizontalAlignment);

			if (style.HasVerticalAlignment)
				cell.VerticalAlign = GetVAFromGVA(style.VerticalAlignment);

			// This must run after the text is set; it applies only to non-wrapping cells that have
			// no controls.
			if (cell.Controls.Count == 0 && !cell.Wrap)
				cell.Text = Utils.ReplaceSpaces(cell.Text);

			// Inherit writes nothing, Yes gives rtl and No gives ltr.
			if (style.HasRightToLeft && style.RightToLeft != RightToLeft.Inherit)
				cell.Style.Add("direction", (style.RightToLeft == RightToLeft.Yes ? "rtl" : "ltr"));
			
			// Normal writes nothing, Lower gives lowercase and any other casing gives uppercase.
			if (style.HasCharacterCasing && style.CharacterCasing != CharacterCasing.Normal)
				cell.Style.Add("text-transform", (style.CharacterCasing == CharacterCasing.Lower ? "lowercase" : "uppercase"));

			if (style.HasBorderMargins)
				SetCellMarginsFromGridBorderMargins(cell, style);
			
			if (style.HasTextMargins)
				SetCellPaddingFromGridTextMargins(cell, style);
		}

	

		private static void InitDropDownListFromGridFont(DropDownList ddl , GridFontInfo gridFont)
		{
			// Unlike the cell font helper, this copies bold, italic, face name, strikeout and
			// underline whether or not they are marked as set. A size of 0 is skipped.
			ddl.Font.Bold = gridFont.Bold;
			ddl.Font.Italic = gridFont.Italic;
			ddl.Font.Name = gridFont.Facename;

			if (gridFont.Size != 0)
				ddl.Font.Size = new FontUnit( (int) gridFont.Size);

			ddl.Font.Strikeout = gridFont.Strikeout;
			ddl.Font.Underline = gridFont.Underline;

			// Vertical orientations of 90 or 270 switch on top-to-bottom writing mode.
			if (gridFont.Orientation == 270 || gridFont.Orientation == 90)
				ddl.Style.Add ("writing-mode", "tb-rl");
		}

		private static void SetPartialBorderStyleExcludingAllBorder(TableCell cell ,GridBorder partialBorder ,string borderType )
		{
			string borderStyle = string.Empty;
			// Builds a CSS border value from the HTML color, the style name and the width. For
			// example, color #FF0000, style Dotted and width 2 gives "#FF0000 Dotted 2px".
			borderStyle = borderStyle + System.Drawing.ColorTranslator.ToHtml(partialBorder.Color);
			borderStyle = borderStyle + "" + " ";
			borderStyle = borderStyle + partialBorder.Style.ToString() + "" + " ";
			borderStyle = borderStyle + partialBorder.Width.ToString()  + "px";

			cell.Style.Add("border-" + borderType , borderStyle);
		}

		private static int GetAllTextMargins(GridTableCellStyleInfo style)
		{
			// Returns the shared margin when all four sides are equal, and -1 otherwise. For
			// example, 2,2,2,2 gives 2, and 2,2,2,3 gives -1.
			int i = -1;

			if (style.TextMargins.Top == style.TextMargins.Bottom &&
				style.TextMargins.Top == style.TextMargins.Left && 
				style.TextMargins.Top == style.TextMargins.Right)
				i = style.TextMargins.Top;

			return i;
		
		}

	
		private static void InitCellFromGridFont(TableCell cell , GridFontInfo gridFont)
		{
			// Bold, face name, strikeout and underline are copied only when marked as set, so
			// unset ones keep the cell's current font.
			if (gridFont.HasBold)
				cell.Font.Bold = gridFont.Bold;

			if (gridFont.Italic)
				cell.Font.Italic = gridFont.Italic;

			if (gridFont.HasFacename)
				cell.Font.Name = gridFont.Facename;

			if (gridFont.HasSize || gridFont.Size != 0)
				cell.Font.Size = new FontUnit((int) gridFont.Size);
         
			if (gridFont.HasStrikeout)
				cell.Font.Strikeout = gridFont.Strikeout;
      
			if (gridFont.HasUnderline)
				cell.Font.Underline = gridFont.Underline;		
		}


		private static int GetAllBorderMargins(GridTableCellStyleInfo style)
		{
			// Uses the same equality rule as GetAllTextMargins, applied to border margins.
			int i = -1;

			if (style.BorderMargins.Top == style.BorderMargins.Bottom &&
				style.BorderMargins.Top == style.BorderMargins.Left && 
				style.BorderMargins.Top == style.BorderMargins.Right)
				i = style.BorderMargins.Top;

			return i;
		
		}

		private static GridBorder GetAllBorderInfo(GridTableCellStyleInfo style)
		{
			// If any side is empty, there is no common border.
			if (style.Borders.Top.IsEmpty ||  style.Borders.Left.IsEmpty || style.Borders.Right.IsEmpty || style.Borders.Bottom.IsEmpty)
				return GridBorder.Empty;

			// Each property is kept only when all four sides share it; otherwise color stays
			// Empty, style stays NotSet and weight stays Medium. For example, four red solid sides
			// with mixed weights give red, Solid and Medium.
			Color clr = Color.Empty;
			if (style.Borders.Top.Color == style.Borders.Left.Color && 
				style.Borders.Top.Color == style.Borders.Bottom.Color && 
				style.Borders.Top.Color == style.Borders.Right.Color && 
				clr != style.Borders.Top.Color)
			{
				clr = style.Borders.Top.Color;
			}

			GridBorderStyle aBorderStyle = GridBorderStyle.NotSet;
			if (style.Borders.Top.Style == style.Borders.Left.Style && 
				style.Borders.Top.Style == style.Borders.Bottom.Style && 
				style.Borders.Top.Style == style.Borders.Right.Style && 
				aBorderStyle != style.Borders.Top.Style)
			{
				aBorderStyle = style.Borders.Top.Style;
			}

			GridBorderWeight borderWidth = GridBorderWeight.Medium;
			if (style.Borders.Top.Weight == style.Borders.Left.Weight && 
				style.Borders.Top.Weight == style.Borders.Bottom.Weight && 
				style.Borders.Top.Weight == style.Borders.Right.Weight && 
				borderWidth != style.Borders.Top.Weight)
			{
				borderWidth = style.Borders.Top.Weight;
			}

			return new GridBorder(aBorderStyle, clr, borderWidth);
		}
	}
}
