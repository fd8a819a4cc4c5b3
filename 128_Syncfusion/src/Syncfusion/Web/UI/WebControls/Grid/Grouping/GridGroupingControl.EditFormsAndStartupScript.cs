/*
 * Builds the markup and client script for the grouping grid: a form-style editor for the current
 * record, group-drop-area header cells with mouse handlers, page-size changes, and the JavaScript
 * that creates and sets up the browser-side grid object. SaveEditableControlValues and
 * UpdateEditableControlValues share the uniqueIdPropNameVsPropValue map, keyed by a control's
 * UniqueID plus "+" and a property name. SaveControlValues fills that map on a postback or
 * callback, and UpdateControlValues writes the values back and then clears it, so saving has to
 * come first. CreateStartupScript creates and registers the client object, and
 * CreatePropertyInitingStartupScript appends property assignments, then Init(), then calls that
 * need an initialized object.
 */
#region Imports

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Web.Script.Serialization;

using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;

using S = Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Table = System.Web.UI.WebControls.Table;
#endregion

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	public partial class GridGroupingControl: 
		DataBoundControl,
		IAutoFormat,
		IPagingContainer,
		IPageableItemContainer,
		IImagePropertiesOwner,
		IPropertiesCollectionOwner,
		IOptionsOwner,
		IPostBackEventHandler,
		ICustomTypeDescriptor,
		ITableEventsTarget,
		IScriptProviderService, IScriptControl
	{


#region _______________________________Form Editing________________________

		/// <summary>
		/// Adds a div to FormEditCell that holds a master table: an optional caption row, then one
		/// row with one cell per edit-form column, each cell holding its own nested table. Each
		/// data column of the current record then becomes a row, with a header-text cell and an
		/// editor cell, in the nested table chosen by the column's EditFormColumnIndex. For
		/// example, with ColumnNumber 2 a column whose index is 1 goes into the second nested
		/// table.
		/// </summary>
		private void InitDefaultEditModeForm()
		{
			GridTable table = CurrentRow.Record.ParentTable as GridTable;
			Element element = CurrentTable.CurrentElement;
			// The element's index in DisplayElements is the row index passed to GetTableCellStyle
			// for each column below.
			int currentElementPosition = CurrentRow.Record.ParentTable.DisplayElements.IndexOf(element);
			element = CurrentRow.Record.ParentTable.DisplayElements[currentElementPosition];
			GridTableDescriptor tableDescriptor = table.TableDescriptor;
			// The column loop runs from the indent count up to colCount, so indent columns get no
			// field. With 7 columns and 2 indents, positions 2 to 6 are visited.
			int colCount  = tableDescriptor.GetColCount();  
			int rowIndentCount  = tableDescriptor.GetColumnIndentCount();
			int editFormcolCount = tableDescriptor.EditFormSettings.ColumnNumber;
			// These stay empty unless auto format is on, so the caption, column tables and field
			// rows then get no CSS class.
			string captionCssClass = string.Empty, columnCssClass = string.Empty, fieldCssClass = string.Empty;
			if(UseAutoFormat)
			{
				GridAutoFormatSettingBase currentAutoFormatSetting = OwnAutoFormatImpl.GetCurrentAutoFormat();
				captionCssClass =  currentAutoFormatSetting.EditFormCaptionCssClass;
				columnCssClass =  currentAutoFormatSetting.EditFormColumnCssClass;
				fieldCssClass =  currentAutoFormatSetting.EditFormFieldCssClass;
			}
			Table[] multipleEditFormColumnTable = new Table[editFormcolCount];
			HtmlGenericControl form = new HtmlGenericControl("div");
			FormEditCell.Controls.Add(form);
			Table masterTable = new Table();
			masterTable.Width = Unit.Percentage(100);
			TableRow tableRow = null;
			TableCell tableCell = null;
			GridTableCellStyleInfo cellStyle = null;
			// The caption row appears only when a caption field is set. Its text is that field's
			// cell text put through CaptionFormatString, so "Order {0}" with cell text 10248 gives
			// "Order 10248".
			if(tableDescriptor.EditFormSettings.CaptionDataField != string.Empty)
			{
				tableCell = new TableCell();
				tableRow = new TableRow();
				cellStyle = table.GetTableCellStyle(CurrentRow.Record, tableDescriptor.EditFormSettings.CaptionDataField);
				tableCell.Text = string.Format(tableDescriptor.EditFormSettings.CaptionFormatString, cellStyle.Text);
				tableCell.CssClass = captionCssClass;
				tableCell.Width = Unit.Percentage(100);
				tableCell.Height = Unit.Percentage(100);
				// Spanning editFormcolCount cells makes the caption stretch across every nested
				// column table in the row below.
				tableCell.ColumnSpan = editFormcolCount;
				tableRow.Cells.Add(tableCell);
				masterTable.Rows.Add(tableRow);
			}
			// This single row holds one cell per edit-form column; the nested tables stored in
			// multipleEditFormColumnTable are filled later by column index.
			tableRow = new TableRow();
			masterTable.Rows.Add(tableRow);
			for (int j = 0; j < editFormcolCount; j++)
			{
				tableCell = new TableCell();
				tableRow.Cells.Add(tableCell);
				Table editFormTable = new Table();
				editFormTable.CssClass= columnCssClass;
				editFormTable.Width = Unit.Percentage(100);
				editFormTable.Height = Unit.Percentage(100);
				multipleEditFormColumnTable[j] = editFormTable;
				tableCell.Controls.Add(editFormTable);
			}
			form.Controls.Add(masterTable);
			for (int colPosition = rowIndentCount; colPosition < colCount; colPosition++)
			{

				cellStyle = table.GetTableCellStyle(currentElementPosition, colPosition);
				// Row-header and push-button cells get no row in the form.
				if(!(cellStyle.CellType == "RowHeaderCell" || cellStyle.CellType == "PushButton"))
				{
					GridColumnDescriptor columnDescriptor = table.GetColumnDescriptorAt(element, colPosition);
					if(columnDescriptor != null)
					{
						TableRow columnRow = new TableRow();
						// An index outside 0 to editFormcolCount-1 throws an exception naming the
						// column's header text, so an index equal to ColumnNumber fails as well as
						// -1.
						if(columnDescriptor.EditFormColumnIndex < editFormcolCount && columnDescriptor.EditFormColumnIndex > -1)
							multipleEditFormColumnTable[columnDescriptor.EditFormColumnIndex].Rows.Add(columnRow);
						else
							throw new Exception(string.Format(TableDescriptor.Localization.EditFormColumnIndexException + "{0}", columnDescriptor.HeaderText));
						TableCell headerCell = new TableCell();
						headerCell.Text = columnDescriptor.HeaderText;
						columnRow.Cells.Add(headerCell);
						columnRow.CssClass = fieldCssClass;
						// headerCell is reused for the editor cell from CreateCell; the
						// header-text cell added just before stays in the row as the first cell.
						headerCell = CreateCell(cellStyle, element, columnDescriptor,null, CurrentRow, table);
						// The style's CssClass is blanked before InitCell, so any class InitCell
						// would take from the style is empty; the row keeps fieldCssClass.
						cellStyle.CssClass="";
						InitCell(headerCell, cellStyle, element, columnDescriptor, null, CurrentRow, table);
						columnRow.Cells.Add(headerCell);
					}
				}
			}
			// Binding the master table also binds the editor controls created in the nested
			// tables.
			masterTable.DataBind(); 
		}

#endregion .______________________________________________________________________________

#region _________________Initialization and Rendering of Groups______________

		/// <summary>
		/// The cell ID is the grid ID, "+", and the group header key for the column, and it is
		/// registered with the Scripter. Mouse handlers are attached only when the control is
		/// Enabled. The mousemove handler also needs HotTrack and no printing, and the mouseout
		/// handler needs HotTrack without FlatStyle.
		/// </summary>
		private void InitGroupHeader  (TableCell cell, GridColumnDescriptor column, GridTable table)
		{
			cell.ID = this.ID + "+" + Utils.GetGroupHeaderKey(table, column);
			this.Scripter.AddElementID(cell.ClientID);

			if (Enabled)
			{
				Scripter.AddElementEvent(cell.ClientID, "onmousedown", "OnHeaderMouseDown(event)", false);

				if (HotTrack)
				{
					Color brightBtnBorderColor ;
					Color darkBtnBorderColor ;

		
					// The two colors picked here are passed to OnHeaderMouseMove as HTML strings.
					// Flat style uses the dragging back color and the hot-track border color;
					// otherwise the brightBtnBorder and darkBtnBorder fields are used.
					if (FlatStyle)
					{			
						brightBtnBorderColor = DraggingHeaderBackColor;
						darkBtnBorderColor = HeaderHotTrackBorderColor;
					}
					else
					{
						brightBtnBorderColor = brightBtnBorder;
						darkBtnBorderColor = darkBtnBorder;
					}
				
					// The handler reads, for example, OnHeaderMouseMove(event,
					// true,true,"#xxxxxx","#xxxxxx"), where the second flag tells whether
					// FlatStyle is on.
					if (!m_bIsPrinting)
						Scripter.AddElementEvent(cell.ClientID, "onmousemove", "OnHeaderMouseMove(event, true," + (FlatStyle ? "true," : "false,") +
							"\"" + ColorTranslator.ToHtml(brightBtnBorderColor) + "\",\"" + 
							ColorTranslator.ToHtml(darkBtnBorderColor) + "\")", false);
				
					if (!FlatStyle)
						Scripter.AddElementEvent(cell.ClientID, "onmouseout", "OnButtonMouseOut()", false);
				}
			}
			cell.VerticalAlign = VerticalAlign.Top;

			// A column with empty HeaderText shows its Name instead.
			string s = (column.HeaderText != string.Empty ? column.HeaderText : column.Name);
			HeaderControl c = CreateHeaderControl( s, null, VerticalAlign.Middle, column, true, table, cell.ID);		

			c.Height = Unit.Percentage(100);		
			// The cell takes the GroupHeaderRowHeaderCell appearance; with auto format, that
			// style's CssClass is also assigned directly to the cell.
			GridRenderUtils.InitCellFromStyle(cell, Appearance.GroupHeaderRowHeaderCell, Page);
			if (UseAutoFormat) cell.CssClass = Appearance.GroupHeaderRowHeaderCell.CssClass;
			cell.Controls.Add(c);
		}
#endregion ______________________________________________________________________________




#region __________________________________PageSize_______________________________________
        /// <summary>
        /// A negative value is clamped to 0, and a value equal to the current PageSize does
        /// nothing. Otherwise OnPageSizeChanging may cancel through args. If it doesn't, the value
        /// goes into ViewState before OnPageSizeChanged runs. For example, -5 becomes 0 and is
        /// ignored if PageSize is already 0.
        /// </summary>
        private void SetPageSize(int value)
        {
            if (value < 0)
                value = 0;

            if (PageSize != value)
            {
                PageSizeEventArgs args = new PageSizeEventArgs(value);
                OnPageSizeChanging(ref args);
                if (!args.Cancel)
                {
                    ViewState["PageSize"] = value;
                    OnPageSizeChanged(ref args);
                    // A TotalRowCount other than -1 marks data-source paging, so the grid has to
                    // rebind to fetch a page of the new size.
                    if (SelectArguments.TotalRowCount != -1)
                        RequiresDataBinding = true;
                }
            }
        }

#endregion ___________________________________________________________________________
				
#region _______________________________Control Properties_______________________
				
		/// <summary>
		/// Saves values only on a postback or callback, and only when both the Page and the
		/// top-level table exist.
		/// </summary>
		private void SaveControlValues()
		{
			if(null == Page || !(Page.IsPostBack || Page.IsCallback) || null == TopLevelTable) return;
			SaveEditableControlValues(TopLevelTable);
		}
		
		
		/// <summary>
		/// The map is cleared after restoring, so saved values are applied only once.
		/// </summary>
		private void UpdateControlValues()
		{
			//If the hashtable doesn't have any editable controls , return
			if(uniqueIdPropNameVsPropValue.Keys.Count == 0) return;
			UpdateEditableControlValues(TopLevelTable);

			uniqueIdPropNameVsPropValue.Clear();
		}



		/// <summary>
		/// Walks the control tree depth-first and stores each editable control's current value
		/// under UniqueID plus "+" and a property name, for example "Grid1$ctl05$txtName+Text". A
		/// control with an empty UniqueID ends the walk for that branch, so its children are not
		/// saved.
		/// </summary>
		private void SaveEditableControlValues(Control control)
		{
			if(control.UniqueID == string.Empty)return;
			string controlHashKey = control.UniqueID;
			// The first matching type in this chain decides which property is stored.
			if(control is TextBox)
			{
				TextBox textBox = control as TextBox;
				uniqueIdPropNameVsPropValue[controlHashKey + "+Text"] = textBox.Text;
			}
			else if(control is CheckBox)
			{
				CheckBox textCheckBox = control as CheckBox;
				uniqueIdPropNameVsPropValue[controlHashKey + "+Checked"] = textCheckBox.Checked;
			}
			else if(control is ListBox)
			{
				ListBox listBox = control as ListBox;
				uniqueIdPropNameVsPropValue[controlHashKey + "+SelectedValue"] = listBox.SelectedValue;
			}
			else if(control is DropDownList)
			{
				DropDownList dropDownList = control as DropDownList;
				uniqueIdPropNameVsPropValue[controlHashKey + "+SelectedValue"] = dropDownList.SelectedValue;
			}
			else if(control is MultiColumnDropDownCombo)
			{
				MultiColumnDropDownCombo multiColumnDropDownCombo = control as MultiColumnDropDownCombo;
				uniqueIdPropNameVsPropValue[controlHashKey + "+SelectedIndex"] = multiColumnDropDownCombo.SelectedIndex;
			}
			else if(control is CheckBoxList)
			{
				CheckBoxList checkBoxList = control as CheckBoxList;
				uniqueIdPropNameVsPropValue[controlHashKey + "+SelectedValue"] = checkBoxList.SelectedValue;
			}
			else if(control is RadioButtonList)
			{
				RadioButtonList radioButtonList = control as RadioButtonList;
				uniqueIdPropNameVsPropValue[controlHashKey + "+SelectedValue"] = radioButtonList.SelectedValue;
			}
			else if(control is RadioButton)
			{
				RadioButton radioButton = control as RadioButton;
				uniqueIdPropNameVsPropValue[controlHashKey + "+Checked"] = radioButton.Checked;
			}
				
			foreach (Control c in control.Controls)
			{
				if(c != null) SaveEditableControlValues(c);
			}
		}


		/// <summary>
		/// Mirrors SaveEditableControlValues with the same keys. A key that is missing from the map
		/// gives null and leaves the control's value as it is. Stored values are cast back to
		/// string, bool or int to match the type that was saved.
		/// </summary>
		private void UpdateEditableControlValues(Control control)
		{
			 if(control.UniqueID == string.Empty)return;
			string controlHashKey = control.UniqueID;
				
			if(control is TextBox)
			{
				TextBox textBox = control as TextBox;
				object memberValue =  uniqueIdPropNameVsPropValue[controlHashKey + "+Text"];
				if(memberValue != null)
					textBox.Text = (string)memberValue;
			}
			else if(control is CheckBox)
			{
				CheckBox textCheckBox = control as CheckBox;
				object memberValue =  uniqueIdPropNameVsPropValue[controlHashKey + "+Checked"];
				if(memberValue != null)
					textCheckBox.Checked = (bool)memberValue;
			}
			else if(control is ListBox)
			{
				ListBox listBox = control as ListBox;
				object memberValue =  uniqueIdPropNameVsPropValue[controlHashKey + "+SelectedValue"];
				if(memberValue != null)
					listBox.SelectedValue = (string)memberValue;
			}
			else if(control is DropDownList)
			{
				DropDownList dropDownList = control as DropDownList;
				object memberValue =  uniqueIdPropNameVsPropValue[controlHashKey + "+SelectedValue"];
				if(memberValue != null)
					dropDownList.SelectedValue = (string)memberValue;
			}
			else if(control is MultiColumnDropDownCombo)
			{
				MultiColumnDropDownCombo multiColumnDropDownCombo = control as MultiColumnDropDownCombo;
				object memberValue =  uniqueIdPropNameVsPropValue[controlHashKey + "+SelectedIndex"];
				if(memberValue != null)
					multiColumnDropDownCombo.SelectedIndex = (int)memberValue;
			}
			else if(control is CheckBoxList)
			{
				CheckBoxList checkBoxList = control as CheckBoxList;
				object memberValue =  uniqueIdPropNameVsPropValue[controlHashKey + "+SelectedValue"];
				if(memberValue != null)
					checkBoxList.SelectedValue = (string)memberValue;
			}
			else if(control is RadioButtonList)
			{
				RadioButtonList radioButtonList = control as RadioButtonList;
				object memberValue =  uniqueIdPropNameVsPropValue[controlHashKey + "+SelectedValue"];
				if(memberValue != null)
					radioButtonList.SelectedValue = (string)memberValue;
			}
			else if(control is RadioButton)
			{
				RadioButton radioButton = control as RadioButton;
				object memberValue =  uniqueIdPropNameVsPropValue[controlHashKey + "+Checked"];
				if(memberValue != null)
					radioButton.Checked = (bool)memberValue;
			}
			
			foreach (Control c in control.Controls)
			{
				if(c != null) UpdateEditableControlValues(c);
			}
		}

		/// <summary>
		/// When selection is on but no visible row is selected, the current row's record is
		/// selected and that row is added to visibleSelectedRows. This way the selectedRows script
		/// below lists at least the current row.
		/// </summary>
		private void EnsureSelectionBeforeRender()
		{
			if (IsSelectionOn() && visibleSelectedRows.Count == 0 &&
				CurrentRow != null && CurrentRow.Record != null)
			{
				CurrentRow.Record.SetSelected(true);
                visibleSelectedRows.Add(CurrentRow);
			}
		}


		/// <summary>
		/// Each non-empty client handler name becomes an attribute on the grid's element. The
		/// attribute names differ from the property names; for example, ClientSideOnContextMenu is
		/// written as ClientOnContextMenu.
		/// </summary>
		private void RegisterClientSideProp()
		{
			Scripter.AddElementID(this.ClientID);
			if (ClientSideOnLoadComplete != string.Empty)
				Scripter.AddElementAttribute(this.ClientID, "ClientSideOnLoadComplete", ClientSideOnLoadComplete);			
			if (ClientSideOnContextMenu != string.Empty)
				Scripter.AddElementAttribute(this.ClientID, "ClientOnContextMenu", ClientSideOnContextMenu);
			if (ClientSideOnSelectionChanged != string.Empty)
				Scripter.AddElementAttribute(this.ClientID, "ClientOnSelectionChanged", ClientSideOnSelectionChanged);
			if (ClientSideOnRecordClick != string.Empty)
				Scripter.AddElementAttribute(this.ClientID, "ClientOnRecordClick", ClientSideOnRecordClick);
			if (ClientSideOnRowMouseOver != string.Empty)
				Scripter.AddElementAttribute(this.ClientID, "ClientOnRowMouseOver", ClientSideOnRowMouseOver);
			if (ClientSideOnRowMouseOut != string.Empty)
				Scripter.AddElementAttribute(this.ClientID, "ClientOnRowMouseOut", ClientSideOnRowMouseOut);
			if (ClientSideOnBeginDragRows != string.Empty)
				Scripter.AddElementAttribute(this.ClientID, "ClientOnBeginDragRows", ClientSideOnBeginDragRows);
			if (ClientSideOnRowsDropping != string.Empty)
				Scripter.AddElementAttribute(this.ClientID, "ClientOnRowsDropping", ClientSideOnRowsDropping);
			if (ClientSideOnRowDoubleClick.Length != 0)
				scripter.AddElementAttribute(this.ClientID, "ClientOnDblClick", ClientSideOnRowDoubleClick);								
		}
		#endregion ________________________________________________________________________________________
		

#region _______________ BuildControlElements / Rendering of GridGroupingControl Scripts _______________

		/// <summary>
		/// Registers the standard common script set through the pre-rendering context's web
		/// resources.
		/// </summary>
		private void BuildScriptElements(PreRenderingContext prcContext)
		{	
			prcContext.WebResources.RegisterStandardCommonScriptSet();
		}

		/// <summary>
		/// With a DataSource, creates the client object from RenderID and UniqueID, sets
		/// filter-dialog styling and localized strings, adds the object to
		/// __EssentialGridCollection, and appends the property-setting script. Without one, it only
		/// calls RegisterStyles and returns an empty string.
		/// </summary>
		private string CreateStartupScript()
		{
			System.Text.StringBuilder stb = new System.Text.StringBuilder();
			if (DataSource != null)	
			{
				stb.Append("var " + ClientObjectID + " = new SF_EssentialGridObject(\"" + RenderID + "\", \"" + UniqueID + "\");\n");
                
                if (TopLevelGroupOptions.FilterDialogCssClass != null)
                    stb.Append(ClientObjectID + ".filterDialogClass = '" + TopLevelGroupOptions.FilterDialogCssClass + "';");

                if (TopLevelGroupOptions.FilterDialogStyleSheet != null)
                    stb.Append(ClientObjectID + ".filterDialogStyleSheet = '" + TopLevelGroupOptions.FilterDialogStyleSheet + "';");
                   
				if (TableDescriptor.Localize != null)
					stb.Append(ClientObjectID + ".localizedstrings = Sys.Serialization.JavaScriptSerializer.deserialize('" + new JavaScriptSerializer().Serialize(TableDescriptor.Localization.ConvertToJson()) + "');");
				if(TableDescriptor.GridRelations.Count>0)
				{
					// Only the first relation is followed here, and GetChildLocalizedString keeps
					// following the first relation of each child.
					GridTableDescriptor childTable = (GridTableDescriptor)((GridRelationDescriptor)TableDescriptor.GridRelations[0]).ChildTableDescriptor;
		            GetChildLocalizedString(childTable, stb);
		        }
				stb.Append("__EssentialGridCollection.Add(" + ClientObjectID + ");\n");
				stb.Append(GetClientObjectPropertySettingScript());
				//Register drag support for grid control selection feature
				if (AllowDragOnSelect)
					stb.Append("\n_sfSelectMgr.Register(document.getElementById(" + ClientObjectID + ".id + '~OT~'), 4, _sfGridSelectionManager.BeginDragging, _sfGridSelectionManager.DoDragging, _sfGridSelectionManager.StopDragging, null );");
			}
			else RegisterStyles();
			return stb.ToString();
		}

        /// <summary>
        /// Spaces are removed from the table name to build the property name, so "Order Details"
        /// produces OrderDetailslocalizedstrings on the client object. The recursion follows
        /// relation 0 of each level and stops at a table that has no relations.
        /// </summary>
        public void GetChildLocalizedString(GridTableDescriptor table, System.Text.StringBuilder stb)
        {
            string tableName = table.Name;
            if (tableName.Contains(" "))
                tableName = tableName.Replace(" ", string.Empty);
            stb.Append(ClientObjectID + "." + tableName + "localizedstrings = Sys.Serialization.JavaScriptSerializer.deserialize('" + new JavaScriptSerializer().Serialize(table.Localization.ConvertToJson()) + "');");

            if (table.GridRelations.Count > 0)
            {
                GetChildLocalizedString(table.GridRelations[0].ChildTableDescriptor, stb);
            }
        }

		/// <summary>
		/// Appends property assignments to the client object, then Init(), then calls that depend
		/// on the initialized object, so later lines must stay after the Init() line. Most flags
		/// are written in only one state, such as showGroupDropArea only when it is false.
		/// </summary>
		private void CreatePropertyInitingStartupScript(System.Text.StringBuilder stb, string clientObjectId)
		{
            bool isInForm = IsInFormEditMode();

			if (this.BeforePostback != string.Empty)
				stb.Append(clientObjectId + ".BeforePostback=\"" + this.BeforePostback + "\";\n");

			if (!ShowGroupDropArea)
				stb.Append(clientObjectId + ".showGroupDropArea=false;\n");				

			#region _____________________ Render Height Specified in Style Property ____________________

			if (Height != Unit.Empty)
				stb.Append(clientObjectId + ".IsServerHeightSet=true;\n");

			#endregion _________________________________________________________________

			if (this.PostBackOnFocusedChanged)
				stb.Append(clientObjectId + ".postBackOnFocusedChanged=true;\n");

			if (!PostBackOnRowDblClick)
				stb.Append(clientObjectId + ".postBackOnRowDblClick=false;\n");
				
			if (ReadOnly)
				stb.Append(clientObjectId + ".readOnly=true;\n");

            // Pass-through mode is used when isPassThrough is set or data-source paging is active
            // (TotalRowCount not -1). Expand and collapse image URLs come from GetImage without
            // auto format, or from embedded skin resources with it.
            if (isPassThrough || SelectArguments.TotalRowCount != -1)
                
            {
                 stb.Append(clientObjectId + ".isPassThrough=true;\n");

                if (!this.UseAutoFormat)
                {
                    stb.Append(clientObjectId + ".expandImgSrc=\"" + GetImage("Expand.gif") + "\";\n");
                    stb.Append(clientObjectId + ".collaspeImgSrc=\"" + GetImage("Collapse.gif") + "\";\n");
                }
                else
                {
                    stb.Append(clientObjectId + ".expandImgSrc=\"" + Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl), "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Skins.Images.col.gif") + "\";\n");
                    stb.Append(clientObjectId + ".collaspeImgSrc=\"" + Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl), "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Skins.Images.exp.gif") + "\";\n");
                }    			
            }
			
			if (PreventEnterKeyInEditMode)
				stb.Append(clientObjectId + ".preventEnterKey=true;\n");             
			
			if (!ConfirmDelete)		
				stb.Append(clientObjectId + ".confirmDelete=false;\n");			
						
			if (!ClientSideColumnResizing)		
				stb.Append(clientObjectId + ".m_bClientSideResizing=false;\n");

			if (!TableOptions.AllowClientSideSelection)		
				stb.Append(clientObjectId + ".AllowClientSideSelection=false;\n");
				
			if(UseAutoFormat || CssClass != string.Empty)
				stb.Append(clientObjectId + ".cssPrefix= \" " + CssClass +"\";\n");

            if (TableDescriptor.TableOptions.RecordMouseHoverColor != Color.Empty)
                stb.Append(clientObjectId + ".hoverColor= \"" + ColorTranslator.ToHtml(TableDescriptor.TableOptions.RecordMouseHoverColor) + "\";\n");
			#region ___________________ Script for Printing __________________
			
			// When printing, emits Print, or PrintPreview when m_bIsPrintPreview is set, with the
			// common stylesheet URL and the control's CssClass.
			if (m_bIsPrinting)
			{

				string cssPrefix = CssClass;
				string commonsheet = ggwrmWebResourceManager.GetCommonHtmlWebResourceUrl(EResourceHtml.CommonIeStyle);

				if (!m_bIsPrintPreview)
					stb.Append(clientObjectId + ".Print('" + commonsheet  + "', '" + cssPrefix + "');\n");					
				else
					stb.Append(clientObjectId + ".PrintPreview('" +  commonsheet + "', '" + cssPrefix + "');\n");
			}
			#endregion

			#region __________Init Client object based on pagination__________

			// Page size and current page are always written, unlike most settings above.
			stb.Append(clientObjectId + ".pageSize=" + PageSize + ";\n");
			stb.Append(clientObjectId + ".currentPage=" + CurrentPage + ";\n");

			#endregion
			
			if (this.CurrentRow != null && !isInForm)
			{
				// focusedIndex is the current row's index within its parent Table; it is not
				// written in form edit mode.
				int currentRow = ((Table)CurrentRow.Parent).Rows.GetRowIndex(CurrentRow);
				stb.Append(clientObjectId + ".focusedIndex=" + currentRow + ";\n");
			}
			
			if(AllowDragOnSelect)
			{
				stb.Append(clientObjectId + ".allowDragOnSelect = true;\n");
				stb.Append(clientObjectId + ".dragSelectionBackColor=\"" + ColorTranslator.ToHtml(this.DragSelectionBackColor) + "\";\n");
			}
			if (ShowFocusedBorder)
			{
				stb.Append(clientObjectId + ".showFocusedBorder=true;\n");
				stb.Append(clientObjectId + ".focusedBorderStyle=\"" + FocusedBorderStyle.ToString() + "\";\n");
				stb.Append(clientObjectId + ".focusedBorderColor=\"" + ColorTranslator.ToHtml(this.FocusedBorderColor) + "\";\n");
				stb.Append(clientObjectId + ".focusedBorderWidth=\"1px\";\n");
			}
			if (BorderCollapse == BorderCollapse.Separate)
				stb.Append(clientObjectId + ".borderCollapse = false;\n");

			//Set default button images
			stb.Append(clientObjectId + ".imgNBOk=\"" + Images.GetBtnSave()  + "\";\n");
			stb.Append(clientObjectId +  ".imgNBChPS=\"" + Images.GetBtnChPS() + "\";\n");

			// The posted hidden-column state is split on commas and written as a JSON array, so
			// "2,5" becomes ["2","5"].
			if ((Page.Request.Params[this.RenderID + "HiddenColState"] != null) && (Page.Request.Params[this.RenderID + "HiddenColState"] != string.Empty))
			{
				string[] hiddenColState = Page.Request.Params[this.RenderID + "HiddenColState"].ToString().Split(',');

				JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
				stb.Append(clientObjectId + ".HiddenColumns=" + jsSerializer.Serialize(hiddenColState) + ";\n");
			}

            #region __ Button Bar-Images _______
            // For each bar item without ImageUrl, the Button and MoveLast/Next/Prev types set
            // isBBPresent=true, and the four move types emit enabled and disabled image URLs. An
            // item with ImageUrl sets isBBPresent=false. The assignments run in order on the
            // client, so the last item wins: a MoveNext item without an image followed by an item
            // with one leaves the flag false.
            if (ButtonBars.Count > 0)
			{
                for (int i = 0; i < ButtonBars.Count; i++)
                {
                    for (int j = 0; j < ((ButtonBar)ButtonBars[i]).BarItems.Count; j++)
                    {
                        ButtonBarItem item = (ButtonBarItem)((ButtonBar)ButtonBars[i]).BarItems[j];
                        if (string.IsNullOrEmpty(item.ImageUrl))
                        {
                            if (item.ButtonBarItemType == ButtonBarItemType.Button || item.ButtonBarItemType == ButtonBarItemType.MoveLast ||
                                     item.ButtonBarItemType == ButtonBarItemType.MoveNext || item.ButtonBarItemType == ButtonBarItemType.MovePrev)
                            {
                                stb.Append(clientObjectId + ".isBBPresent=true;\n");
                            }

                            switch (item.ButtonBarItemType)
                            {
                                case ButtonBarItemType.MoveFirst:
                                    stb.Append(clientObjectId + ".enbBtnFirstUrl=\"" + Images.GetBtnFirst() + "\";\n");
                                    stb.Append(clientObjectId + ".disBtnFirstUrl=\"" + Images.GetDisabledBtnFirst() + "\";\n");
                                    break;

                                case ButtonBarItemType.MoveLast:
                                    stb.Append(clientObjectId + ".enbBtnLastUrl=\"" + Images.GetBtnLast() + "\";\n");
                                    stb.Append(clientObjectId + ".disBtnLastUrl=\"" + Images.GetDisabledBtnLast() + "\";\n");
                                    break;

                                case ButtonBarItemType.MoveNext:
                                    stb.Append(clientObjectId + ".enbBtnNextUrl=\"" + Images.GetBtnNext() + "\";\n");
                                    stb.Append(clientObjectId + ".disBtnNextUrl=\"" + Images.GetDisabledBtnNext() + "\";\n");
                                    break;

                                case ButtonBarItemType.MovePrev:
                                    stb.Append(clientObjectId + ".enbBtnPrevUrl=\"" + Images.GetBtnPrev() + "\";\n");
                                    stb.Append(clientObjectId + ".disBtnPrevUrl=\"" + Images.GetDisabledBtnPrev() + "\";\n");
                                    break;
                            }
                        }
                        else
                        {
                            stb.Append(clientObjectId + ".isBBPresent=false;\n");
                        }
                    }
                }
			}
		    #endregion __________________

			// Lowercasing turns the .NET "True"/"False" into JavaScript boolean literals.
			stb.Append(clientObjectId + ".isLastPage=" + CurrentPageIsLast().ToString().ToLower() + ";\n");
			stb.Append(clientObjectId + ".arrowImgWidth=" + arrowImgWidth + ";\n");
		
			//Set Icons for Indicator 
			if (ShowIndicator)
			{
				stb.Append(clientObjectId + ".imgDummy=\"" + Images.Dummy + "\";\n");
				stb.Append(clientObjectId + ".imgNewRowIndicator=\"" + Images.GetNewRow() + "\";\n");
				// Right-to-left layout uses the RtlIndicator image instead of the standard
				// indicator.
				if (!EnableRTL)
					stb.Append(clientObjectId + ".imgIndicator=\"" + Images.GetIndicator() + "\";\n");
				else 
					stb.Append(clientObjectId + ".imgIndicator=\"" + Images.RtlIndicator + "\";\n");

			}

            // The selection-mode enum name is lowercased before being passed to the client as a
            // string.
            String mode = TableOptions.ListBoxSelectionMode.ToString().ToLower();
			
			
			stb.Append(clientObjectId + ".selectionMode=\"" + mode + "\";\n");

			if (IsMultiSelectOn())
			{
				stb.Append(clientObjectId + ".rowsSelected=new Array();\n");
				stb.Append(clientObjectId + ".savedSelectedColors=new Array();\n");
			}

			// Writes the client IDs of visibleSelectedRows as a JavaScript array; for example, two
			// rows give ["id1","id2"], and no rows give [].
			if (IsMultiSelectOn())
			{
				stb.Append(clientObjectId + ".selectedRows=[");
				for (int i = 0; i < visibleSelectedRows.Count; i++ )
				{
					GridRow gr = visibleSelectedRows[i] as GridRow;

					if (i > 0)
						stb.Append(",");
					
					stb.Append("\"" + gr.ClientID + "\"");
				}
				stb.Append("];\n");
			}
		     
			if (IsEditing)
                stb.Append(clientObjectId + ".gridState = \"Edit\";\n");

			// Each child table in htTablesByTdid gets its own script, keyed by its entry in that
			// table.
			foreach (String key in htTablesByTdid.Keys)
			{
				ChildTable ct = htTablesByTdid[key] as ChildTable;
				AddGridTablesScript(stb, ct, key, clientObjectId);
			}

			// sgeget holds the DOM method name used in the generated lookups for the current row
			// below.
			string sgeget = "getElementById";

			if (!isInForm && forceFocusOnGrid)
				stb.Append(clientObjectId + ".forceFocus = true;\n");

			if (AutoFit)
				stb.Append(clientObjectId + ".AutoFit = true;\n");

			// Without filtering, the client is told to remove the filter dialog; otherwise a
			// global filterUrl points to the embedded FilterDialog.htm resource.
			if(!TableDescriptor.AllowFilter)
			    stb.Append(clientObjectId + ".RemoveFilterDialog = true;\n");
			else
                stb.Append("var filterUrl = \"" + Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl), "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.HTML.FilterDialog.htm") + "\";\n");
			
			// Every property assignment must come before Init(); the calls after it rely on the
			// initialized client object.
			stb.Append(clientObjectId + ".Init();\n");
			
			Unit heightValue = this.Height;
			// Only a percentage height is passed to SetPHeight, as a string such as "50%".
			if (heightValue.Type == UnitType.Percentage)
				stb.Append(clientObjectId + ".SetPHeight('" + this.Height.ToString() + "');\n");
						
			if (IsMultiSelectOn())
				stb.Append(clientObjectId + ".InitializeSelection();\n");

		
			if (CurrentRow != null)
			{
				// The generated script reads the hidden input RenderID + "CurrentRow", whose value
				// is a row element id, and moves focus to that row only if both the input and the
				// row are found.
				stb.Append("var input = document." + sgeget + "(\"" + RenderID + "\" + \"CurrentRow\");\n");										
				stb.Append("var tr = null;\n");
				stb.Append("if(input != null && input.value != \"\") tr = document." + sgeget + "(input.value);\n");
				stb.Append("if(tr != null) " + clientObjectId + ".MoveTo(tr, false, false, false);\n");
			}

			if (isInForm)
				stb.Append(clientObjectId + ".formEditMode = true;\n");


			// WarningMessage is shown through window.confirm when the page loads.
			if (WarningMessage != string.Empty)
				stb.Append("window.confirm(\"" + WarningMessage + "\");\n");

			// Uses the same condition as forceFocus above, so focusing on load happens only
			// outside form edit mode.
			if (!isInForm && forceFocusOnGrid)
				stb.Append(clientObjectId + ".SetFocusOnLoad();\n");
			if(ClientSideOnLoadComplete != null)
				stb.Append(clientObjectId + ".OnLoadComplete(this);\n");
		}
		#endregion 
	}
}
