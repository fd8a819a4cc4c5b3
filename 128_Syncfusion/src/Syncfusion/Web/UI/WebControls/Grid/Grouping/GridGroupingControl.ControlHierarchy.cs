using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Syncfusion.Grid;
using Syncfusion.Web.UI.HTML;
using Syncfusion.Collections;
using Syncfusion.Serialization;
using Syncfusion.Grouping;
using Syncfusion.Pdf;
using Syncfusion.Scripting;
using Syncfusion.Scripting.Concrete;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Syncfusion.Windows.Forms.Grid;
using SerializableTypeDictionary = System.Collections.Generic.Dictionary<string, System.Type>;
using Group = Syncfusion.Grouping.Group;
using Utilities = Syncfusion.Web.UI.WebControls.Shared.Utilities;
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	public partial class GridGroupingControl : DataBoundControl, IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, ITableEventsTarget, IScriptProviderService, IScriptControl
	{
		#region Different helper methods

		/// <summary>
		/// Finds the total row count to report to the pagers. A value of -1 means the select
		/// arguments carry no total, so the count is worked out here. Without on-demand paging, an
		/// ungrouped grid uses the top group's filtered record count and a grouped grid uses
		/// GetGroupCount. With on-demand paging, a handler supplies the count, and a negative or
		/// zero answer becomes 0.
		/// </summary>
		private void SetPagingContainers()
		{
			IPagingContainer ipag = this;
			
			int totalRowCount = this.SelectArguments.TotalRowCount;
			if(totalRowCount == -1)
			{
				if(!ipag.IsPagingOnDemand)
				{
					if(TableDescriptor.GroupedColumns.Count == 0)
						totalRowCount = ((Group)Table.TopLevelGroup).FilteredRecords.Count;
					else
						totalRowCount = GetGroupCount();
				}
				else
				{
					GridPagerOnDemandTotalRowCountArgs args = new GridPagerOnDemandTotalRowCountArgs();
					OnPagingContainerDemandTotalRowCountAvailable(args);
					totalRowCount = (args.TotalRowCount>0) ? args.TotalRowCount : 0;
					
					if(TableDescriptor.GroupedColumns.Count > 0 && !ipag.IsPagingOnDemand)
						totalRowCount += GetGroupCount();
				}
			}
				
				// The grid pager event is skipped once the data has already been paged, but the
				// pageable item container event below is raised on every call.
				if(!_isAlreadyPaged)
					OnPagingContainerTotalRowCountAvailable(new GridPagerEventArgs(ipag.StartRowIndex, ipag.MaximumRows, totalRowCount));
				
				IPageableItemContainer ipic = this;
				OnPageableContainerTotalRowCountAvailable(new PageEventArgs(ipic.StartRowIndex, ipic.MaximumRows, totalRowCount));
		}
		/// <summary>
		/// Counts the rows that a grouped top level spans, looking only at the direct child groups
		/// of the top group. With a pass-through grouping result, each expanded group adds its
		/// filtered records plus one for its caption, and collapsed groups add nothing. For
		/// example, an expanded group with 5 records adds 6. Otherwise, empty groups are skipped, a
		/// collapsed group adds 1, and an expanded group adds its visible count minus the visible
		/// summary rows.
		/// </summary>
		private int GetGroupCount()
		{
			int iGroupCount = 0;
			Group grpTop = Table.TopLevelGroup;
			
			if(((Syncfusion.Grouping.Element)grpTop).ParentTable.PassThroughGroupingResult != null)
			{
				foreach(Syncfusion.Grouping.Group grp in grpTop.Groups)
				{
					if(grp.IsExpanded)
						iGroupCount += grp.GetFilteredRecordCount() +1 ;
				}
			}
			else
			{
				foreach(Syncfusion.Grouping.Group grp in grpTop.Groups)
				{
					if(grp.GetFilteredRecordCount()>0)
					{
						if(!grp.IsExpanded)
							iGroupCount++;
						else if(grp.GetFilteredRecordCount()>0 && grp.IsExpanded)
							iGroupCount += grp.GetVisibleCount() - this.Table.TableDescriptor.SummaryRows.VisibleRowCount;
					}
				}
			}
			return iGroupCount;
		}

		/// <summary>
		/// Creates and adds the FilterDialog to the controls collection of the <see cref="Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl"/>
		/// </summary>
		private void CreateFilterDialogWindow()
		{
			// The window starts on an empty script source and gets an ID derived from the grid ID,
			// so that client script can find it. Its title comes from the table descriptor's
			// localization.
			Shared.Window filterDialog = new Syncfusion.Web.UI.WebControls.Shared.Window();

			filterDialog.Source = "javascript:''";
			filterDialog.ID = this.ID + "_FilterDialog";
			filterDialog.Title = this.TableDescriptor.Localization.FilterDialogTitle;
			filterDialog.PersistDuringAsyncPostBack = true;
			// A built-in auto format is the default only when neither a CSS class nor an auto
			// format is set. An explicit FilterDialogAutoFormat takes priority over the custom
			// stylesheet.
			if(TopLevelGroupOptions.FilterDialogCssClass == null && TopLevelGroupOptions.FilterDialogAutoFormat == null)
				filterDialog.AutoFormat = "Office2007 Blue";
			else
			{
				if (TopLevelGroupOptions.FilterDialogAutoFormat != null)
					filterDialog.AutoFormat = TopLevelGroupOptions.FilterDialogAutoFormat;
				else
					filterDialog.CustomCSS = TopLevelGroupOptions.FilterDialogStyleSheet;
			}

			// View state is turned off, and the window persists across async postbacks because
			// PersistDuringAsyncPostBack is set above.
			filterDialog.EnableViewState = false;
			this.Controls.Add(filterDialog);
		}

		/// <summary>
		/// Applies column resizes posted back in the hidden ResizedColumns field that
		/// CreateHiddenControls renders. The value is split on ';' with empty entries dropped, and
		/// consecutive pairs become the two arguments of ResizeColumn. For example, "a;b;c;d;"
		/// calls ResizeColumn("a","b") and then ResizeColumn("c","d").
		/// </summary>
		void DoColumnsResizing()
		{
			string sResizedColumns = this.Page.Request.Params[this.RenderID + "ResizedColumns"];
			if(sResizedColumns != null)
			{
				string[] columnSizes = sResizedColumns.Split(new char[]{';'},System.StringSplitOptions.RemoveEmptyEntries);
			
				for (int i = 0; i < columnSizes.Length; i = i+2)
				{
					this.ResizeColumn(columnSizes[i],columnSizes[i+1]);
				}
			}
		}

		/// <summary>
		/// Used at design time to show auto format styling. It creates a new resource manager and
		/// stores it in the shared field, resolves the CSS link for the current auto format, and
		/// writes that CSS inline inside a style element only when the text is not empty.
		/// </summary>
		void RenderDesignTimeAutoFormatStyles(HtmlTextWriter writer)
		{
			ggwrmWebResourceManager = new GroupingGridWebResourceManager(this);
			IAutoFormat iaf = this;
			string sUrl = iaf.GetAutoFormatCSSLink(iaf.AutoFormat);
			string cssText = ggwrmWebResourceManager.GetResourceBodyString(EResourceFileType.CSS, EResourceScope.Window, sUrl);

			if (!Utilities.IsStringEmpty(cssText))
			{
				HtmlStyleElement cellStyleElem = new HtmlStyleElement();

				cellStyleElem.InnerHtml = cssText;
				cellStyleElem.RenderControl(writer);
			}
		}

		/// <summary>
		/// Writes the hidden elements that client script reads and the postback carries. Every ID
		/// is prefixed with RenderID, so several grids on one page do not clash. The State input is
		/// given an empty name, so it is rendered with an id only, and a hidden input without a
		/// name is not submitted with the form. The ResizedColumns field is the one that
		/// DoColumnsResizing reads back on postback.
		/// </summary>
		void CreateHiddenControls(HtmlTextWriter writer)
		{
			this.CreateHiddenInput(writer, this.RenderID + "CurrentRow", this.RenderID + "CurrentRow", (CurrentRow != null ? CurrentRow.ClientID : string.Empty));
			this.CreateHiddenInput(writer, this.RenderID + "State", string.Empty, (this.IsEditing ? "Edit" : string.Empty));
			this.CreateHiddenInput(writer, this.RenderID + "ShiftPressed", this.RenderID + "ShiftPressed", string.Empty);
			this.CreateHiddenInput(writer, this.RenderID + "CtrlPressed", this.RenderID + "CtrlPressed", string.Empty);
			this.CreateHiddenImage(writer, this.RenderID + "arrowup", this.Images.ArrowUp);
			this.CreateHiddenImage(writer, this.RenderID + "arrowdown", this.Images.ArrowDown);

			this.CreateHiddenInput(writer, this.RenderID + "SelectedRows", this.RenderID + "SelectedRows", string.Empty);
			this.CreateHiddenInput(writer, this.RenderID + "UnSelectedRows", this.RenderID + "UnSelectedRows", string.Empty);
			this.CreateHiddenInput(writer, this.RenderID + "ResizedColumns", this.RenderID + "ResizedColumns", string.Empty);
			this.CreateHiddenInput(writer, this.RenderID + "DataSourceID", this.RenderID + "DataSourceID", this.DataSourceID);
			this.CreateHiddenInput(writer, this.RenderID + "DataMember", this.RenderID + "DataMember", this.DataMember);
			// for column sizer image.
			this.CreateColumnSizerImage(writer);
			this.CreateHiddenInput(writer, this.RenderID + "HiddenColState", this.RenderID + "HiddenColState", string.Empty);
			// The update list for Excel-like editing is rendered only when ExcelEditAutoUpdate is
			// on.
			if (ExcelEditAutoUpdate)
				this.CreateHiddenInput(writer, this.RenderID + "_HiddenEEUpdateList", this.RenderID + "_HiddenEEUpdateList", string.Empty);
		}
		 
		/// <summary>
		/// HtmlTextWriter attributes that have been added are applied to the next RenderBeginTag
		/// call, so they must be added before the Input tag opens. The input is emitted only when
		/// id is not empty. The name attribute is written only when it is not empty, and the value
		/// only when it is neither null nor empty.
		/// </summary>
		private void CreateHiddenInput(HtmlTextWriter writer, string id, string name, string val)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type,"hidden");
			if(id != string.Empty)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id,id);
				if(name != string.Empty)
					writer.AddAttribute(HtmlTextWriterAttribute.Name,name);
				if(val != null && val != string.Empty)
					writer.AddAttribute(HtmlTextWriterAttribute.Value,val);
				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();
				writer.WriteLine();
			}
		}
		
		/// <summary>
		/// Renders an img with an empty alt text and the shared hidden-element attributes, so the
		/// image is present but not shown. The arrow images preload this way under known ids.
		/// </summary>
		void CreateHiddenImage(HtmlTextWriter writer, string name, string imgSrc)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id,name);
			writer.AddAttribute(HtmlTextWriterAttribute.Src, imgSrc);
			writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);				
			RenderUtils.AddHiddenElementAttributes(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
			writer.WriteLine();
		}

		/// <summary>
		/// Renders the hidden column sizer line as a div. Text selection on it is blocked both
		/// through onselectstart and through the -moz-user-select style. Its class is the grid
		/// CssClass plus the sizer suffix constant.
		/// </summary>
		void CreateColumnSizerImage(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id, RenderID + "sizerline");
			
			writer.AddAttribute("onselectstart", "return false;");
			writer.AddStyleAttribute("-moz-user-select", "none");
			writer.AddAttribute(HtmlTextWriterAttribute.Class,CssClass +  c_sColumnSizerSuffix);
			RenderUtils.AddHiddenElementAttributes(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.RenderEndTag();
			writer.WriteLine();
		}

		/// <summary>
		/// With one row per record, visibility is looked up in VisibleColumns. With several rows
		/// per record, it depends on whether any column set contains the column. The result is true
		/// when column headers are shown and the column is visible, or when the column is grouped
		/// and the group drop area is shown.
		/// </summary>
		private bool IsVisibleOrInGroupDropArea(GridColumnDescriptor column, GridTable table)
		{
			GridTableDescriptor td = table.TableDescriptor;
			bool bColumnHeadersVisible = td.TopLevelGroupOptions.ShowColumnHeaders;
			bool bIsColumnVisible = false;

			if(td.RowsPerRecord == 1)
				bIsColumnVisible = (td.VisibleColumns.Find(column.Name) != -1);
			else
				bIsColumnVisible = td.ColumnSets.ContainsColumn(column.Name);

			if( (bColumnHeadersVisible && bIsColumnVisible) ||
				(td.GroupedColumns.IndexOf(column.Name) != -1
					&& this.ShowGroupDropArea))
				return true;
			return false;
		}
		#endregion
		#region Draw dragging headers
		/// <summary>
		/// Drag headers are produced only when column dragging or sorting is allowed. Each one uses
		/// a style copied from the control style, with the dragging back color applied and the
		/// border settings cleared. Columns that have a HeaderTemplate are skipped.
		/// </summary>
		void RenderDraggingHeaders(HtmlTextWriter writer, GridTable table)
		{
			int vcIndex = 0;
			if(table.TableDescriptor.TableOptions.AllowDragColumns ||
				table.TableDescriptor.TableOptions.AllowSortColumns)
				for(int Index = 0; Index < table.TableDescriptor.Columns.Count; Index++)
				{
					GridColumnDescriptor vColumn = (GridColumnDescriptor)
						table.TableDescriptor.Columns[Index];
					if(this.IsVisibleOrInGroupDropArea(vColumn, table))
					{
						if(vColumn.HeaderTemplate == null)
						{
							TableItemStyle draggingHeaderStyle = new TableItemStyle();
								
							// Copy base style from the control
							draggingHeaderStyle.CopyFrom(this.ControlStyle);
								
							draggingHeaderStyle.BackColor = DraggingHeaderBackColor;
							draggingHeaderStyle.BorderColor = System.Drawing.Color.Empty;
							draggingHeaderStyle.BorderStyle = System.Web.UI.WebControls.BorderStyle.NotSet;
							draggingHeaderStyle.BorderWidth = Unit.Empty;

							RenderDraggingHeader(writer, table,
								vColumn, draggingHeaderStyle);
							vcIndex++;
						}
					}
				}

			// Recurses into every related master-details child table. This step does not depend on
			// the drag or sort options of the current table.
			foreach(RelationDescriptor relDescriptor in table.TableDescriptor.Relations)
			{
				if(relDescriptor.RelationKind == RelationKind.RelatedMasterDetails)
				{
					GridTable childTable = table.RelatedTables[relDescriptor.Name] as GridTable;
				
					this.RenderDraggingHeaders(writer, childTable);
				}
			}
		}

		/// <summary>
		/// Reuses the sample header cell stored for this table and column. It returns at once when
		/// the table has no samples. The element ID has the form "&lt;RenderID&gt;+&lt;drag header
		/// key&gt;", and the client events are registered with Scripter under that ID.
		/// </summary>
		void RenderDraggingHeader(HtmlTextWriter writer, GridTable table,
			GridColumnDescriptor gcd, TableItemStyle draggingHeaderStyle)
		{
			Hashtable cells = this.headerSamples[table] as Hashtable;
			if(cells == null) 
				return;
			writer.AddAttribute(HtmlTextWriterAttribute.Id, RenderID + "+" 
				+ Utils.GetDragHeaderKey(table, gcd));
			string rId = RenderID + "+" + Utils.GetDragHeaderKey(table, gcd);
			Scripter.AddElementID(rId);
			if(this.Enabled)
			{
				Scripter.AddElementEvent(rId, "onselectstart", "return false;", true);
				writer.AddStyleAttribute("-moz-user-select", "none");
				Scripter.AddElementEvent(rId, "onmouseout", "OnDragHeaderMouseOut(event)", false);
				Scripter.AddElementEvent(rId, "onmouseup", "OnDragHeaderMouseUp(event)", false);
				
				// Hot-track mouse handlers are added only in flat style with hot tracking on.
				if(this.HotTrack && this.FlatStyle && this.Enabled)
				{
					Scripter.AddElementEvent(rId, "onmousemove", "OnHeaderMouseMove(event, false, false, \"\", \"\")", false);
					Scripter.AddElementEvent(rId, "onmousedown", "OnDHMDown(event)", false);
				}
			}
			RenderUtils.AddHiddenElementAttributes(writer);
			TableCell hcell = cells[gcd.Name] as TableCell;			
			if(hcell != null)
			{
				draggingHeaderStyle.AddAttributesToRender(writer);
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				// Each child control is given the dragging colors only for the time it is
				// rendered, and then its previous styles are put back. This is needed because the
				// same cell object is also the real column header, which must keep its own look.
				for (int i = 0; i < hcell.Controls.Count; i++)
				{
					string sOldBackColor = null;
					string sOldBorderColor = null;

					WebControl wcChild = hcell.Controls[i] as WebControl;
					if(wcChild != null)
					{
						sOldBackColor = wcChild.Style["background-color"];
						wcChild.Style.Add("background-color",
							System.Drawing.ColorTranslator.ToHtml(DraggingHeaderBackColor));

						if(!DraggingHeaderBorderColor.IsEmpty 
							&& this.FlatStyle)
						{
							sOldBorderColor = wcChild.Style["border-color"];
							wcChild.Style.Add("border-color",
								System.Drawing.ColorTranslator.ToHtml(DraggingHeaderBorderColor));
						}
					}

					// In non-flat hot-track mode, header controls render with the "<RenderID>DH"
					// CSS class, and their own class is restored right after rendering.
					HeaderControl hcChild = (!FlatStyle && HotTrack) ?hcell.Controls[i] as HeaderControl : null;
					string sOldCSSClass = string.Empty;
					if(hcChild != null)
					{
						sOldCSSClass = hcChild.CssClass;
						hcChild.CssClass = RenderID + "DH";
					}

					hcell.Controls[i].RenderControl(writer);

					if(hcChild != null)
						hcChild.CssClass = sOldCSSClass;

					if(wcChild != null)
					{
						wcChild.Style.Add("background-color", sOldBackColor);
						if(!DraggingHeaderBorderColor.IsEmpty && this.FlatStyle)
							wcChild.Style.Add("border-color", sOldBorderColor);
					}
						
				}
				writer.RenderEndTag();
				writer.WriteLine();
			}
		}

		/// <summary>
		/// Keeps the first cell seen for each column name in each table, creating the table's
		/// hashtable on first use. Later calls for the same column are ignored, so the dragging
		/// header always copies that first cell.
		/// </summary>
		void AddSampleColHeaderCell(GridTable table, GridColumnDescriptor gcd, TableCell cell)
		{
			if(this.headerSamples[table] == null)
				this.headerSamples[table] = new Hashtable();

			Hashtable cells = this.headerSamples[table] as Hashtable;
			
			if(cells[gcd.Name] == null)
				cells[gcd.Name] = cell;
		}
		#endregion

		#region inline editing
		/// <summary>
		/// Returns true if somewhere in our grid something is in form edit mode.
		/// </summary>
		bool IsInFormEditMode()
		{
			// The null check on CurrentRecord comes first so that the && short-circuits before
			// CurrentFormEditMode dereferences the record.
			return (
				this.CurrentTable.CurrentRecord != null
				&& this.IsEditing && (this.CurrentFormEditMode() != TableEditMode.Normal)
				);
		}

		/// <summary>
		/// Calls CurrentFormEditMode directly, so the current table must have a current record when
		/// this is called.
		/// </summary>
		bool IsInlineFormEditMode()
		{
			TableEditMode mode = CurrentFormEditMode();

			return (mode == TableEditMode.UseInlineForm
				||
				mode == TableEditMode.UseInlineTemplateForm);
		}
		
		/// <summary>
		/// The edit mode comes from the descriptor of the table that owns the current record, so
		/// records in nested tables follow their own table's setting. The template getters below
		/// work the same way.
		/// </summary>
		TableEditMode CurrentFormEditMode()
		{
			return (
				(GridTableDescriptor)CurrentTable.CurrentRecord.ParentTableDescriptor
				).FormEditMode;
		}

		System.Web.UI.ITemplate CurrentFormEditTemplate()
		{
			return (
				(GridTableDescriptor)CurrentTable.CurrentRecord.ParentTableDescriptor
				).FormModeTemplate;
		}

		System.Web.UI.ITemplate CurrentInlineFormEditTemplate()
		{
			return (
				(GridTableDescriptor)CurrentTable.CurrentRecord.ParentTableDescriptor
				).InlineFormModeTemplate;
		}
		#endregion

		#region create hierLevel labels
		/// <summary>
		/// Child controls are created on load when the grid is editing or when any template is
		/// configured. AreTemplatesAvailable does the template check.
		/// </summary>
		bool ShouldCreateChildrenOnLoad()
		{
			return (this.IsEditing || this.AreTemplatesAvailable());
		}

		/// <summary>
		/// Looks for a template in four places: the ButtonTemplate, the top table descriptor, the
		/// child descriptors of its direct master-details relations, and the button bars. It
		/// returns at the first one found. Deeper relations are not searched here.
		/// </summary>
		bool AreTemplatesAvailable()
		{
			if (this.ButtonTemplate != null)
			{
				return true;
			}

			GridTableDescriptor td;
			GridRelationDescriptor gmbRD;

			if (this.Table != null)
			{
				td = this.Table.TableDescriptor;

				if (td.AreTemplatesAvailable())
				{ 
					return true; 
				}

				foreach (RelationDescriptor rd in td.Relations)
				{
					gmbRD = (GridRelationDescriptor)rd;
					if (gmbRD.RelationKind == RelationKind.RelatedMasterDetails && gmbRD.ChildTableDescriptor.AreTemplatesAvailable())
					{ 
						return true; 
					}
				}
			}
			foreach (ButtonBar bb in this.ButtonBars)
			{
				if (bb.AreTemplatesAvailable())
				{ 
					return true;
				}
			}
			return false;
		}
		#endregion
		#region RecreateControlHierarchy
		/// <summary>
		/// Recreates the control tree based on the current state of the control.
		/// This method is typically only called explicitly by programmers when
		/// writing custom controls subclassed from 
		/// <see cref="Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl"/>
		/// </summary>
		public void RecreateControlHierarchy()
		{
			// The flag is read once so that the save before the rebuild and the update after it
			// use the same setting.
			bool bAutoSaveChildControlChanges = this.AutoSaveChildControlChanges;

			// Control values are saved only while the table is not dirty. TableDirty is checked
			// again after the hierarchy is rebuilt.
			if (!this.CurrentTable.TableDirty)
			{
				if (bAutoSaveChildControlChanges)
				{
					this.SaveControlValues();
				}
			}
			

			// The same hashtable goes to both the pre- and post-recreate events, so handlers can
			// carry their own state across the rebuild.
			Hashtable hshRecreateState = new Hashtable();
			this.OnPreRecreateControls(new RecreateControlsEventArgs(hshRecreateState));
			this.ClearControlHierarchy();
			this.CreateControlHierarchy();

			if (!this.CurrentTable.TableDirty)
			{
				if (bAutoSaveChildControlChanges)
				{
					// selective rebinding. re-display all control values in the
					// current object model.
					this.UpdateControlValues();
				}
			}

			this.OnPostRecreateControls(new RecreateControlsEventArgs(hshRecreateState));
		}
		#endregion

		#region Bind methods
		/// <summary>
		/// Only sets IsPropertiesChanged. Nothing is rebound here.
		/// </summary>
		public void ReBindControls()
		{
			IsPropertiesChanged = true;
		}
		#endregion

		#region Prepare rendering process
		/// <summary>
		/// Restores the sorted columns from the clone that StoreSortedColumns saved, so the store
		/// must run first. The sequence used is store, then clear, then restore.
		/// </summary>
		void RestoreSortedColumn()
		{			
			TableDescriptor.SortedColumns.InitializeFrom(this.m_scdcStoredSortedColumns, false);
		}

		void StoreSortedColumns()
		{
			// A clone is kept so that later changes to the live SortedColumns collection do not
			// change the stored copy.
			this.m_scdcStoredSortedColumns = this.TableDescriptor.SortedColumns.Clone();
		}

		void ClearSortedColumns()
		{
			TableDescriptor.SortedColumns.InitializeFrom(SortColumnDescriptorCollection.Empty, false);
		}

		/// <summary>
		/// Scrolls only on postbacks and callbacks. The row ID is built with CreateClientElementId
		/// from "TR", the row level and the row key, which is the same way the rendered rows get
		/// their ids.
		/// </summary>
		private void ScrollToCurrentRecord()
		{
			if(CurrentRow != null)
			{
				if(this.Page.IsPostBack || this.Page.IsCallback)
				{
					string cellID = CreateClientElementId("TR", CurrentRow.Level, CurrentRow.GetKey());
					this.tableScroller.ScrollToRow(cellID);
				}
			}
		}
		#endregion

		#region The methods below are making controls ready for rendering

		/// <summary>
		/// this one creates WebTable for some runtime table. Each control contains one table.
		/// </summary>
		/// <param name="ctable">Table for which we are creating the WebTable</param>
		/// <param name="bIsChildTable">is the specified table child table? If so we will not do tableScroller</param>
		/// <param name="addTableToControlHierarchy">set to false when the table is hosted by the scroller and should not be added to the controls hierarchy</param>
		/// <param name="tableID">Client id of the created table</param>
		System.Web.UI.WebControls.Table CreateWebTable(Syncfusion.Grouping.ChildTable ctable, bool bIsChildTable, out bool addTableToControlHierarchy, string tableID)
		{
			Syncfusion.Grouping.ChildTable curChildTable = ctable;
			System.Web.UI.WebControls.Table t = new TableWithColGroups(this, tableID);
			addTableToControlHierarchy = true;

			// A scroller is created only for the top-level table at run time, and only when Width
			// or Height is set or AutoFit is off. The table is then hosted inside the scroller.
			if(!this.DesignTime && !bIsChildTable)
			{
				// create only if we have Height or Width in our runtime table
				if(this.Width != Unit.Empty || this.Height != Unit.Empty || this.AutoFit == false)
				{
					this.tableScroller = new TableScroller(t, DesignTime);
					// When only a width is given and no rows or columns are frozen, the height
					// defaults to 100%.
					if((this.Height.IsEmpty) && !this.Width.IsEmpty)
					{
						if(FrozenColumns == 0 && FrozenRows == 0)
							this.Height = Unit.Percentage(100);
					}
					if(!this.Height.IsEmpty)
					{
						// For a non-pixel height, the scroller fills 100% and the table takes the
						// given height. For a pixel height, the scroller takes the height, unless
						// it is 0px, and the table fills the scroller at 100%. For example, 300px
						// gives the scroller 300px and the table 100%. The width below follows the
						// same rule.
						if(this.Height.Type != UnitType.Pixel)
						{
							this.tableScroller.Height = Unit.Percentage(100);
							t.Style.Add(HtmlTextWriterStyle.Height, this.Height.ToString());
						}
						else
						{
							if(this.Height != Unit.Pixel(0))
								this.tableScroller.Height = this.Height;
							t.Style.Add(HtmlTextWriterStyle.Height, "100%");
						}
					}
					
					
					{
						if(!this.Width.IsEmpty)
						{
							if(this.Width.Type != UnitType.Pixel)
							{
								this.tableScroller.Width = Unit.Percentage(100);
								t.Style.Add(HtmlTextWriterStyle.Width, this.Width.ToString());
							}
							else
							{
								if(this.Width != Unit.Pixel(0))
									this.tableScroller.Width = this.Width;
								t.Style.Add(HtmlTextWriterStyle.Width, "100%");
							}
						}
						// With AutoFit off and no width, the control, the scroller and the table
						// are all set to 100% width.
						if(this.Width.IsEmpty && this.AutoFit == false)
						{
							this.Width = Unit.Percentage(100);
							this.tableScroller.Width = this.Width;
							t.Style.Add(HtmlTextWriterStyle.Width, "100%");
						}
						this.tableScroller.FrozenCols = FrozenColumns;
						this.tableScroller.FrozenRows = FrozenRows;
						this.tableScroller.ID = this.ID + "XXtablescrollerXX";
						this.Controls.Add(this.tableScroller);
						// The scroller now owns the table, so the caller must not add the table to
						// Controls as well.
						addTableToControlHierarchy = false;
					}
				}
			}

			string tdidStr = string.Empty;

			// Builds the tdid path by walking up from this table through each parent record's
			// table to the top, putting each relation name in front with '+'. For example, a table
			// nested under a top-level record through the relation "Orders" gets
			// "<TopGroupTag>+Orders".
			while(ctable != null)
			{
				if(tdidStr == string.Empty)
					tdidStr = this.GetRelationName(ctable);
				else
					tdidStr = this.GetRelationName(ctable) + "+" + tdidStr;
				if (ctable.ParentNestedTable != null)
				{
					ctable = ctable.ParentNestedTable.ParentRecord.ParentChildTable;
				}
				else
				{
					ctable = null;
				}
			}
			t.Attributes.Add("tdid", tdidStr);
			
			Scripter.AddElementID(tableID);
			Scripter.AddElementAttribute(tableID, "tdid", tdidStr);
			Scripter.AddElementEvent(tableID, "onclick", "EG_OnGRClick(event)", false);
			Scripter.AddElementEvent(tableID, "onmouseup", "EG_OnGRMouseUp(event)", false);
			Scripter.AddElementEvent(tableID, "ondblclick", "EG_OnGRDblClick(this, event)", false);

			if(this.TableDescriptor.TableOptions.AllowHover)
			{
				if(this.TableDescriptor.TableOptions.RecordMouseHoverColor != System.Drawing.Color.Empty || UseAutoFormat)
				{
					if(!this.m_bIsPrinting)
					{
						Scripter.AddElementEvent(tableID, "onmouseover", "EG_OnGRMouseOver( event )", false);
						Scripter.AddElementEvent(tableID, "onmouseout", "EG_OnGRMouseOut( event )", false);
					}
				}
			}
			// Only the first child table seen for a given tdid is recorded.
			if(this.htTablesByTdid[tdidStr] == null)
				this.htTablesByTdid[tdidStr] = curChildTable;

			t.Style.Add("-moz-user-focus", "normal");
			if(this.BorderCollapse == Syncfusion.Web.UI.WebControls.Grid.Grouping.BorderCollapse.Separate)
			{
				t.Style.Add("border-collapse", "separate");
			}
			// When a control style exists it is applied to the table, and an auto format also
			// replaces the CSS class with its base class. When no style exists, plain defaults are
			// used: lines on both axes, no padding and no spacing.
			if(this.ControlStyleCreated)
			{
				t.ApplyStyle(this.ControlStyle);
				if (UseAutoFormat)
				{
					GridAutoFormatSettingBase autfrm = this.OwnAutoFormatImpl.GetCurrentAutoFormat();
					t.CssClass = autfrm.BaseCssClass;
				}
			}
			else
			{	// if control has no style :) just set defaults
				t.GridLines = GridLines.Both;
				t.CellPadding = 0;
				t.CellSpacing = 0;
			}

			// Child tables drop any height so that they size to their content.
			if(bIsChildTable)
				t.Height = Unit.Empty;
			Scripter.AddElementAttribute(tableID, "tabindex", TabIndex.ToString());
			if(this.EnableRTL)
				t.Style.Add(System.Web.UI.HtmlTextWriterStyle.Direction, "rtl");
			else
				t.Style.Add(System.Web.UI.HtmlTextWriterStyle.Direction, "ltr");
			
			// Keyboard and focus handlers are registered only when the grid is enabled, not at
			// design time and not while printing.
			if(this.Enabled && !DesignTime && !m_bIsPrinting)
			{
				Scripter.AddElementAttribute(tableID, "hidefocus", "true");
				Scripter.AddElementEvent(tableID, "onkeydown", "OnGKeyDown(event);", false);

				Scripter.AddElementEvent(tableID, "onfocusin", "EG_OnFocusIn(event);", false);
				Scripter.AddElementEvent(tableID, "onfocusout", "EG_OnFocusOut(event);", false);

				Scripter.AddElementEvent(tableID, "onfocus", "EG_OnFocus(event);", false);
				Scripter.AddElementEvent(tableID, "onblur", "EG_OnBlur(event);", false);
			}


			// ClearScript wipes everything registered with Scripter, including the entries added
			// above for this table.
			if(ClearScript)
				Scripter.Clear();
			
			return t;
		}

		/// <summary>
		/// Returns relation name for supplied Child table.
		/// </summary>
		/// <param name="ctable">The child table for which we are calculating table name</param>
		/// <returns>Relation name</returns>
		private string GetRelationName(Syncfusion.Grouping.ChildTable ctable)
		{
			// For a nested table, the position of its nested table in the parent record's
			// NestedTables gives the index into the parent descriptor's Relations. This depends on
			// both collections being in the same order.
			if(ctable == this.Table.TopLevelGroup)
				return Utils.TopGroupTag;
			else
			{
				int indexOfChTbl = ctable.ParentNestedTable.ParentRecord.NestedTables.IndexOf(ctable.ParentNestedTable);
				return ctable.ParentNestedTable.ParentRecord.ParentTable.TableDescriptor.Relations[indexOfChTbl].Name;
			}
		}

		/// <summary>
		/// Returns true if any records (child or detail) are found.
		/// </summary>
		/// <param name="gTable">GridTable instance.</param>
		private bool IsNoChildRecordsFound(GridTable gTable)
		{			
			
			// The child count is used only when a pass-through grouping result is present. Without
			// one, only filtered records count.
			if (gTable.GetFilteredRecordCount() > 0)
				return true;

			if (gTable.PassThroughGroupingResult != null && gTable.GetChildCount() > 0)
				return true;

			return false;			
		}

		/// <summary>
		/// For runtime table fiils HtmlTable with rows and cells
		/// </summary>
		/// <param name="table">Html table to fill</param>
		/// <param name="gTable">Runtime table from which we are filling Html</param>
		/// <param name="cTable">Child table that @gTable is showing</param>
		private void InitHtmlTableFromGridTable(System.Web.UI.WebControls.Table table, GridTable gTable, Syncfusion.Grouping.ChildTable cTable, int curPage, int pageSize)
		{
			// Col groups are added before any branch, so every render path gets them.
			this.AddColGroups(table, gTable);

			DataSourceSelectArguments args=this.SelectArguments;

			// When the data source supplies a total, the caption's {RecordCount} and {PagingInfo}
			// placeholders are filled in, except while the control is loading. For example, a
			// total of 95, a start of 90 and a page size of 10 give a last row of 100, which is
			// capped to 95, so the caption reads "Showing 91 to 95". A page size of 0 also shows
			// up to the total.
			if(args.TotalRowCount!=-1)
			{
				if(!this.isOnLoad)
				{
					this.TopLevelGroupOptions.BeginUpdate();
					string val=this.TopLevelGroupOptions.CaptionText;
					val=Regex.Replace(val,"{RecordCount}",args.TotalRowCount.ToString());
					int lastShownRow=args.StartRowIndex+pageSize;
					if(lastShownRow>args.TotalRowCount || pageSize==0)
					{
						lastShownRow=args.TotalRowCount;
					}
					val=Regex.Replace(val,"{PagingInfo}",string.Format("Showing {0} to {1}",(args.StartRowIndex+1),lastShownRow));
					this.TopLevelGroupOptions.CaptionText=val;
					this.TopLevelGroupOptions.EndUpdate();
				}
				this.RenderAll(table, gTable, cTable);
				return;
			}

			// Without paging, every element is rendered.
			if(!IsPagingOn(curPage, pageSize))
			{
				RenderAll(table, gTable, cTable);
				return;
			}

			// when we don't have child tables and (or) records 
			if(gTable.TableDescriptor.GetColCount() > 0 && !IsNoChildRecordsFound(gTable))
			{
				RenderAll(table, gTable, cTable);
				FillEmptyRecordsText(table, gTable);
				return;
			}

			int nElementIndex = -1, nFirstNonInnerRecord = -1;

			// Paging starts at the first display element that is neither a header caption nor a
			// caption. When only captions exist, the index stays at -1 and nothing is rendered
			// below.
			foreach (Syncfusion.Grouping.Element e in cTable.DisplayElements)
			{
				++nElementIndex;
				if(e.Kind != DisplayElementKind.HeaderCaption && e.Kind != DisplayElementKind.Caption)
				{
					nFirstNonInnerRecord = nElementIndex;
					break;
				}
			}
			int i;
			
			if(nFirstNonInnerRecord > -1)
			{
				i = nFirstNonInnerRecord;
				GroupVisibleElementsInfo rowInfo = new GroupVisibleElementsInfo();

				rowInfo.TotalChildCount = gTable.FilteredRecords.Count;

				GridPageInfo gridPageInfo = new GridPageInfo(
					pageSize, curPage,
					this.ensureCurrentRecordVisible,
                    ArePageIndicesRendered);

				// When the add-new row is shown only after the details, the record count is raised
				// by one so that this row is placed on a page.
				if (this.TopLevelGroupOptions.ShowAddNewRecordAfterDetails && !this.TopLevelGroupOptions.ShowAddNewRecordBeforeDetails)
					this.pic = new PageInfoCollection(gridPageInfo, this.TableDescriptor.Localization, Table.Records.Count + 1);
				else
					this.pic = new PageInfoCollection(gridPageInfo, this.TableDescriptor.Localization, Table.Records.Count);

				this.ParseGroupsAndCreatePages(cTable, cTable, ref i, this.pic);

				this.pic.EndParsing(this);

				// The page collection may suggest a different page, for example to keep the
				// current record visible. The suggestion is taken only when paging is not on
				// demand.
				if (this.pic.SuggestedVisiblePage != this.CurrentPage && !((IPagingContainer)this).IsPagingOnDemand)
					this.CurrentPage = this.pic.SuggestedVisiblePage;

				// Rendering happens only when the visible page has both a valid top row and a
				// valid bottom row.
				if(this.pic.VisiblePage.TopRow > -1 && this.pic.VisiblePage.BottomRow > -1)
					this.RenderVisiblePage(table, gTable, cTable, this.pic.VisiblePage, gridPageInfo, false);
					
			}
		}
		#endregion
		
		#region Draw Colgroups
		/// <summary>
		/// Is the row header visible.
		/// </summary>
		/// <param name="gTable"></param>
		private bool IsRowHeaderVisible(GridTable gTable)
		{			
			// The row header counts as visible only when it is enabled and has a width greater
			// than zero.
			return (gTable.TableOptions.ShowRowHeader && gTable.DefaultRowHeaderWidth > 0);
		}

		/// <summary>
		/// Indent columns count.
		/// </summary>
		/// <param name="gTable"></param>
		private int GetIndentColsCount(GridTable gTable)
		{
			// One is taken off the descriptor's indent count when the row header is hidden. For
			// example, an indent count of 3 with the row header hidden gives 2.
			int val = gTable.TableDescriptor.GetColumnIndentCount();
			
			if(!IsRowHeaderVisible(gTable))
				val--;

			return val;
		}

		/// <summary>
		/// Returns visible columns (including row header(s) and indent) count.
		/// </summary>
		/// <param name="gTable"></param>
		private int GetVisibleColsCount(GridTable gTable)
		{
			// With column sets, the columns are the indent columns plus the column count of every
			// set. Without them, the count is the indent columns plus the visible columns.
			if(IsColumnSetsExist())
			{
				int val = GetIndentColsCount(gTable);
				foreach(GridColumnSetDescriptor gcsd in TableDescriptor.ColumnSets)
					val += gcsd.GetColCount();

				return val;
			}

			return GetIndentColsCount(gTable) + gTable.TableDescriptor.VisibleColumns.Count;
		}

		/// <summary>
		/// Adds Table Column Groups for supplied HTML table.
		/// </summary>
		/// <param name="table"></param>
		/// <param name="gTable"></param>
		private void AddColGroups(System.Web.UI.WebControls.Table table, GridTable gTable)
		{
			// In non-fixed layout, every col is auto-sized with -1. The one exception is the first
			// col, which gets the row header width when AutoFormat is "None" and the row header is
			// shown. Fixed layout gives explicit widths to the row header, the indent columns and
			// the data columns.
			int visColCount = GetVisibleColsCount(gTable);
			
			if(this.TableLayoutMode != TableLayoutMode.Fixed)
			{	// create "auto" col groups
				TableColGroup cg = new TableColGroup();

				for(int n = 1; n <= visColCount; n++)
				{
					if(this.AutoFormat.Equals("None") && this.TableOptions.ShowRowHeader && n == 1)
						cg.Cols.Add(new TableColGroupCol(gTable.DefaultRowHeaderWidth));
					else
						cg.Cols.Add(new TableColGroupCol(-1));
				}

				((TableWithColGroups)table).ColGroup = cg;
				
				return;
			}

			int indentColsCount = GetIndentColsCount(gTable);
			bool isRowHeaderVisible = IsRowHeaderVisible(gTable);
			// hasIndCell is true when an indent cell is present: either there is at least one
			// indent column without a row header, or there is more than one indent column.
			bool hasIndCell = (!isRowHeaderVisible && indentColsCount > 0) || indentColsCount > 1;


			TableColGroup colGroup = new TableColGroup();
			bool hasIndWidth = false;

			// For example, with a visible row header, an indent count of 2, and columns A at 100
			// and B at 80, the cols are: the row header width, the indent width, A at 100 minus
			// the indent width, and B at 80.
			for(int curCol = 1; curCol <= visColCount; curCol++)
			{
				TableColGroupCol col = null;
				if(curCol == 1 && isRowHeaderVisible)
				{	//render row header col
					col = new TableColGroupCol(gTable.DefaultRowHeaderWidth);
				}
				else if(curCol <= indentColsCount)
				{	//render indent cols
					col = new TableColGroupCol(gTable.DefaultIndentWidth);
				}
				else
				{	//render regular cols
					int adjIndex = curCol -indentColsCount - 1;
					
					GridColumnDescriptor colDescriptor = 
						gTable.TableDescriptor.Columns[gTable.TableDescriptor.VisibleColumns[adjIndex].Name];
					
					// substract width of indent col
					int iColWidth = colDescriptor.Width;

					// Only the first data column has the indent width taken off. hasIndWidth stops
					// the subtraction from being repeated for later columns.
					if(!hasIndWidth)
					{
						if(hasIndCell)
						{	// be careful, when header is visible indentWidth is sam as rowHeader Width.
							hasIndWidth = true;
							iColWidth -= gTable.DefaultIndentWidth;
						}
					}

					col = new TableColGroupCol(iColWidth);
				}

				colGroup.Cols.Add(col);
			
			}
			((TableWithColGroups)table).ColGroup = colGroup;
		}
		#endregion
	}
}
