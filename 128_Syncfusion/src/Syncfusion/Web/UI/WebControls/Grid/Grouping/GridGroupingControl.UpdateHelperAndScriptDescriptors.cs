using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security;
using System.Web.SessionState;
using System.Security.Permissions;
using System.Resources;
#if (!Syncfusion_v1_2 && !Syncfusion_v2_0)
using System.Security.AccessControl;
#endif
using System.Web.Script.Serialization;
using System.Web.Profile;
using System.Linq;

#region Using Syncfusion client namespaces
using Syncfusion.Web.UI.WebControls.Shared.OM;
using Syncfusion.Linq;
using Syncfusion.Windows.Forms;
using Syncfusion.DataSource.Base;
using Syncfusion.JavaScript;
using Syncfusion.Drawing;
using Syncfusion.JavaScript.Serializers;
using Syncfusion.Pdf.Grid;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Linq.Base;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.Grouping;
#endregion

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    #region PrototypeControl

    public partial class GridGroupingControl : DataBoundControl,
        Syncfusion.Web.UI.WebControls.Shared.Common.IAutoFormat, IPagingContainer, IPageableItemContainer,
        IImagePropertiesOwner, IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, Syncfusion.Grouping.ITableEventsTarget, IScriptControl, IScriptProviderService
    {
#region Events
        #region private class UpdateHelper : IRecordUpdateHelper...
        private partial class UpdateHelper : IRecordUpdateHelper
        {
            /// <summary>
            /// Deletes the record.
            /// </summary>
            /// <param name="item">The item.</param>
            /// <param name="table">The table.</param>
            public bool DeleteRecord(object item, Syncfusion.Grouping.Table table)
            {
                if (item is DataRowView)
                {
                    DataRowView dv = item as DataRowView;
                    DataSourceView dsv = ggc.GetData();
                    if (dsv == null)
                        throw new HttpException(ggc.TableDescriptor.Localization.GetDataException);
                    int rowIndex = dv.Row.Table.Rows.IndexOf(dv.Row);
                    GridDataSourceControlRowDeleteEventArgs args = new GridDataSourceControlRowDeleteEventArgs(rowIndex);

                    // retrieve keys
                    foreach (SortColumnDescriptor sc in table.TableDescriptor.PrimaryKeyColumns)
                    {
                        args.Keys.Add(sc.Name, dv.Row[sc.Name]);
                    }

                    bool hasKeys = args.Keys.Count > 0;

                    foreach (DataColumn dc in dv.DataView.Table.Columns)
                    {
                        string columnName = dc.ColumnName;

                        if (!hasKeys || !args.Keys.Contains(columnName))
                        {
                            args.Values.Add(columnName, dv.Row[columnName, DataRowVersion.Original]);
                        }
                    }

                    ggc.OnDataSourceControlRowDeleting(args);

                    if (!args.Cancel)
                    {
                        this.deletedRowIndex = rowIndex;
                        this.deleteKeys = args.Keys;
                        this.deleteValues = args.Values;

                        bool oldRequiresDataBinding = ggc.RequiresDataBinding;

                        if (hasKeys)
                        {
                            dsv.Delete(args.Keys, args.Values, new DataSourceViewOperationCallback(HandleDeleteCallback));
                        }
                        else
                        {
                            dsv.Delete(args.Values, args.Values, new DataSourceViewOperationCallback(HandleDeleteCallback));
                        }

                        ggc.RequiresDataBinding = oldRequiresDataBinding;

                        if (deletedRowIndex != -1)
                        {
                            return false;
                        }
                    }

                    else
                    {
                        if (args.Handled)
                            return true;
                        return false;
                    }
                }
                else
                {
                    GridTable gTable = ((GridTable)table);
            
                    // Delete from the underlying data source of the main table.
                    if (gTable.TableDescriptor.ParentTableDescriptor == null)
                    {
                        DataSourceView dsv = ggc.GetData();
                        if (dsv == null)
                            throw new HttpException(ggc.TableDescriptor.Localization.GetDataException);
                        int rowIndex = ((Element)table.CurrentRecord).GetRowIndex();
                        GridDataSourceControlRowDeleteEventArgs args = new GridDataSourceControlRowDeleteEventArgs(rowIndex);

                        // retrieve keys
                        foreach (SortColumnDescriptor sc in table.TableDescriptor.PrimaryKeyColumns)
                        {
                            args.Keys.Add(sc.Name, (gTable.CurrentRecord).GetValue(sc));
                        }

                        bool hasKeys = args.Keys.Count > 0;

                        foreach (FieldDescriptor fd in ggc.TableDescriptor.Fields)
                        {
                            if (!hasKeys || !args.Keys.Contains(fd.Name))
                            {
                                args.Values.Add(fd.Name, (gTable.CurrentRecord).GetValue(fd));
                            }
                        }

                        ggc.OnDataSourceControlRowDeleting(args);

                        if (!args.Cancel)
                        {
                            this.deletedRowIndex = rowIndex;
                            this.deleteKeys = args.Keys;
                            this.deleteValues = args.Values;

                            bool oldRequiresDataBinding = ggc.RequiresDataBinding;

                            if (hasKeys)
                            {
                                dsv.Delete(args.Keys, args.Values, new DataSourceViewOperationCallback(HandleDeleteCallback));
                            }
                            else
                            {
                                dsv.Delete(args.Values, args.Values, new DataSourceViewOperationCallback(HandleDeleteCallback));
                            }

                            ggc.RequiresDataBinding = oldRequiresDataBinding;

                            if (deletedRowIndex != -1)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (args.Handled)
                                return true;
                            return false;
                        } 
                    }

                    if (SourceList != null)
                    {
                        RecordChangedEventArgs args = new RecordChangedEventArgs(((GridTable)table).CurrentRecord, RecordChangedType.Delete, -1, -1);
                        ggc.Engine.OnSourceListRecordChanged(args);

                        if (gTable.SourceList != null)
                            gTable.SourceList.Remove(item);
                    }
                }

                return true;
            }

            private bool HandleDeleteCallback(int affectedRows, Exception ex)
            {
                GridDataSourceControlRowDeletedEventArgs args = new GridDataSourceControlRowDeletedEventArgs(affectedRows, ex);
                args.SetKeys(deleteKeys);
                args.SetValues(deleteValues);
                ggc.OnDataSourceControlRowDeleted(args);
                deleteKeys = null;
                deleteValues = null;
                if (ex != null && !args.ExceptionHandled)
                {
                    return false; // don't rethrow the exception, but tell data source control that this occurred
                }
                else
                {
                    deletedRowIndex = -1;
                    return true;
                }
            }

            /// <summary>
            /// Gets the DSV.
            /// </summary>
            private DataSourceView GetDSV()
            {
                var dsv = ggc.SourceListSet.GetDSV(tName);
                if (dsv != null) return dsv;
                return ggc.GetData();
            }

            private SourceListSetEntry SourceList
            {
                get
                {
                    if (!ggc.Engine.SourceListSet.Contains(tName))
                        return null;
                    return ggc.Engine.SourceListSet[tName];
                }
            }
        #endregion
        }
#endregion
        #region Public Events
        #region public class GroupDropAreaHandlerArgs : EventArgs
        /// <summary>
        /// Provides data for the <see cref="GroupDropAreaHandler"/> event.
        /// </summary>
        /// <remarks>
        /// The <see cref="GroupDropAreaHandlerArgs"/> class provides the following properties:
        /// <para>
        /// - <see cref="GroupDropAreaHandlerArgs.Table"/> - gets the <see cref="GridTable"/>.
        /// - <see cref="GroupDropAreaHandlerArgs.DropAreaText"/> - gets the text that is displayed in the group by area.
        /// - <see cref="GroupDropAreaHandlerArgs.Row"/> - gets <see cref="WebControls.TableRow"/> that represents the group by area control.
        /// </para>
        /// </remarks>
        public class GroupDropAreaHandlerArgs : EventArgs
        {

            /// <summary>
            /// Initializes a new instance of the <see cref="GroupDropAreaHandlerArgs"/> class.
            /// </summary>
            /// <param name="table">The parent grid.</param>
            /// <param name="groupDropAreaText">The string that defines the text that is displayed in the group drop area.</param>
            /// <param name="row">The row that represents the drop area.</param>
            public GroupDropAreaHandlerArgs(GridTable table, string groupDropAreaText, TableRow row)
            {
                Table = table;
                DropAreaText = groupDropAreaText;
                Row = row;
            }
#region Public Methods

            /// <summary>
            /// Gets or sets the text that is displayed in the group by area.
            /// </summary>
            /// <value>The text.</value>
			public string DropAreaText { get; set; }

			/// <summary>
			/// Gets or sets the Grid Table.
			/// </summary>
			/// <value>The Grid table.</value>
			public GridTable Table { get; set; }

			/// <summary>
			/// Gets or sets the row that represents the group drop area.
			/// </summary>
			/// <value>The table row.</value>
			public TableRow Row { get; set; } 
#endregion
            
        } 
#endregion

        /// <summary>
        /// Represents the method that handles the <see cref="Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl.GroupDropAreaHandler"/> event.
        /// </summary>
        public delegate void GroupDropAreaHandler(object sender, GroupDropAreaHandlerArgs e); 
        #endregion

#region Overrides

		#region protected IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		/// <summary>
		/// Gets the collection of <see cref="T:System.Web.UI.ScriptDescriptor"></see> objects that represent ECMAScript (JavaScript) client components.
		/// </summary>
		/// <returns> <see cref="T:System.Collections.Generic.IEnumerable`1"></see> object that represents the collection of <see cref="T:System.Web.UI.ScriptComponentDescriptor"></see> objects.</returns>
		protected virtual IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			var descriptor = new ScriptControlDescriptor("Syncfusion.Web.UI.WebControls.Grid.Grouping.JQClientObjectModel", this.ClientID);

			if (this.DataSource == null)
			{
				descriptor.AddProperty("Disabled", true);
			}
			else
			{
				var columnCollection = TableDescriptor.Columns._inner;
				var columns = columnCollection.Cast<GridColumnDescriptor>().Select(n => new { Key = n.HeaderText, Value = n.Name });
				ArrayList columndescript = TableDescriptor.VisibleColumns.inner;
				var visibleColumns = from v in columndescript.Cast<GridVisibleColumnDescriptor>()
									 from c in columnCollection.Cast<GridColumnDescriptor>()
									 where v.Name == c.Name
									 select new
									 {
										 Name = v.Name,
										 HeaderText = c.HeaderText,
										 Width = c.Width,
										 DataType = c.FieldDescriptor.FieldPropertyType.Name,
										 Format = c.Appearance.AnyRecordFieldCell.Format
									 };
				ArrayList groupedColumns = new ArrayList();
                foreach (SortColumnDescriptor sc in TableDescriptor.GroupedColumns)
                {
                    groupedColumns.Add(sc.Name);
                }

                ArrayList sortedColumns = new ArrayList();
                ArrayList sortDirections = new ArrayList();
                foreach (SortColumnDescriptor sc in TableDescriptor.SortedColumns)
                {
                    sortedColumns.Add(sc.Name);
                    sortDirections.Add((sc.SortDirection).ToString());
                }

                ArrayList disableSortedColumns = new ArrayList();
                foreach (GridColumnDescriptor sc in this.TableDescriptor.Columns)
                {
                    if (!sc.AllowSort)
                    {
                        disableSortedColumns.Add(sc.Name);
                    }
                }

				descriptor.AddProperty("Columns",JSerializer.Serialize(columns));
				descriptor.AddProperty("VisibleColumns", JSerializer.Serialize(visibleColumns));
				descriptor.AddProperty("GroupedColumns",JSerializer.Serialize(groupedColumns));
				descriptor.AddProperty("GridId", this.UniqueID);

				if (TableOptions.ListBoxSelectionMode != Shared.SelectionMode.None)
				{
					descriptor.AddProperty("AllowSelection", true);
				}

				if (this.EnsureSelection)
				{
					descriptor.AddProperty("EnsureSelection", this.EnsureSelection);
				}

				if (!TopLevelGroupOptions.ShowCaption)
				{
					descriptor.AddProperty("ShowCaption", false);
				}

				if (this.TableDescriptor.AllowColumnResize)
				{
					descriptor.AddProperty("AllowResizing", true);
				}
				
				if (TableOptions.AllowDragColumns)
				{
					descriptor.AddProperty("AllowDragnDrop", true);
				}
				
				if (!TableOptions.ShowRowHeader)
				{
					descriptor.AddProperty("ShowRowHeader", false);
				}
				
				if (ShowGroupDropArea)
				{
					descriptor.AddProperty("AllowGrouping", true);
					descriptor.AddProperty("GroupDropAreaText", this.GroupDropAreaText);
				}

				if (!ShowWaitingPopupOnPostBack)
				{
					descriptor.AddProperty("ShowPopup", false);
				}

				if (this.IsPagingOn())
				{
					descriptor.AddProperty("AllowPaging", this.EnableAjaxPaging);
                    int offsetIndex = 0;
                    foreach (var displayElement in Table.DisplayElements)
                    {
                        if (displayElement.GroupLevel > 0)
                            break;
                        if (displayElement.Kind == Syncfusion.Grouping.DisplayElementKind.Summary)
                            break;
                        else
                            offsetIndex++;
                    }

					descriptor.AddProperty("PageSize",this.PageSize);
					descriptor.AddProperty("PageCount",this.PageIndexButtonCount);
					descriptor.AddProperty("CurrentIndex",this.CurrentPage);
					descriptor.AddProperty("TotalRecordsCount", this.PageManager.EnableOnDemandPaging==true ? this.PageManager.TotalRecordsCount : this.Table.DisplayElements.Count - offsetIndex);
					descriptor.AddProperty("showMsgBar",true);
				}

				if (this.Width.Value != 0)
					descriptor.AddProperty("GridWidth", this.Width.Value);
				if (this.Height.Value != 0)
					descriptor.AddProperty("GridHeight", this.Height.Value);
				descriptor.AddProperty("AllowScrolling", this.Width.Value != 0 || this.Height.Value != 0);
                if (TableOptions.AllowSortColumns)
                {
                    descriptor.AddProperty("AllowSorting", true);
                    descriptor.AddProperty("SortedColumns", sortedColumns.ToArray());
                    descriptor.AddProperty("SortDirection", sortDirections.ToArray());
                    if (!TableOptions.AllowMultiColumnSort)
                        descriptor.AddProperty("AllowMultiSorting", false);
                    descriptor.AddProperty("DisableSortedColumns",disableSortedColumns.ToArray());
                }
                if(!string.IsNullOrEmpty(this.ClientSideOnContextMenu))
                    descriptor.AddEvent("OnContextMenu", this.ClientSideOnContextMenu);
				if (this.ClientSideOnRecordClick != "")
					descriptor.AddEvent("OnRowSelect", this.ClientSideOnRecordClick);
				if (this.ClientSideOnRowMouseOver != "")
					descriptor.AddEvent("OnRowHover", this.ClientSideOnRowMouseOver);
				if (this.ClientSideOnRowDoubleClick != String.Empty)
					descriptor.AddEvent("OnDoubleClick", this.ClientSideOnRowDoubleClick);
				if(this.AjaxOnActionBegin!= string.Empty)
					descriptor.AddEvent("OnActionBegin", this.AjaxOnActionBegin);
				if(this.AjaxOnActionFailure!= string.Empty)
					descriptor.AddEvent("OnActionFailure", this.AjaxOnActionFailure);
				if(this.AjaxOnActionComplete!= string.Empty)
					descriptor.AddEvent("OnActionComplete", this.AjaxOnActionComplete);
				if(this.JsonQueryCellInfo!= string.Empty)
					descriptor.AddEvent("QueryCellInfo", this.JsonQueryCellInfo);
				if(this.JsonRowDataBound!= string.Empty)
					descriptor.AddEvent("RowDataBound", this.JsonRowDataBound);
				if(this.isPassThrough)
					descriptor.AddProperty("PassThrough", true);
                descriptor.AddProperty("Url", this.Page.Request.Url.Query.Length > 0 ? this.Page.Request.Url.OriginalString.Replace(this.Page.Request.Url.Query, "") : this.Page.Request.Url.AbsolutePath);
                if (TableDescriptor.AllowFilter)
                {
                    descriptor.AddProperty("AllowFiltering", true);
                    if (this.TopLevelGroupOptions.ShowFilterStatusMessage)
                    {
                        descriptor.AddProperty("ShowFilterStatusMsgBar", true);
                    }
                    if (!this.TopLevelGroupOptions.AllowActiveFilteringMode)
                    {
                        descriptor.AddProperty("FilterBarMode", "OnEnter");
                    }
                    descriptor.AddProperty("FilterStatusBarWidth", TopLevelGroupOptions.FilterStatusBarWidth);
                    if (TableDescriptor.RecordFilters.Count > 0)
                        descriptor.AddProperty("RecordFilters", this.JSerializer.Serialize(SavedFilterText));
                }

                if (this.AjaxActionMode == Web.UI.WebControls.Grid.Grouping.AjaxMode.ActionMode.Json)
                    descriptor.AddProperty("ActionMode", "JSON");
                if (this.JsonActionMapper != string.Empty)
                {
                    descriptor.AddProperty("JSONActionMapper", JsonActionMapper);
                }
                yield return descriptor;
			}
		}
		#endregion	
#endregion

	}

    /// <summary>
    /// Constants used by JavaScript library.  
    /// </summary>
	public class ExcelEditConstants
    {

        /// <summary>
        /// Image used for back button in Excel-edit mode.
        /// </summary>
        internal const string EditImage = "coleditpop.gif";

        /// <summary>
        /// Grid Grouping control images resources location
        /// </summary>
        internal const string ImagesResourceLocation = "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Images.";

		/// <summary>
		/// Excel Edit Script
		/// </summary>
		internal const string ExcelEditScript = "EssentialGridExcelEdit.js";

		/// <summary>
		/// Script Resource location.
		/// </summary>
		internal const string ScriptResourceLocation = "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Scripts.";

		/// <summary>
		/// Scripts name used to load.
		/// </summary>
		internal const string ScriptsName = "Syncfusion.Web.UI.WebControls.Grid.ClientScripts.";
        
	}
#endregion
}
