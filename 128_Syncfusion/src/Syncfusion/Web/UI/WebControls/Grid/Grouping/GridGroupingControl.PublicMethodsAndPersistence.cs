/*
 * Provides the runtime side of the grouping grid that sits between page events and rendering: data
 * binding, building and tearing down child controls, paging, printing, XML persistence, cell
 * validation, sort cycling and CSS helpers. DataBind either hands the control a list from the
 * engine's SourceListSet or falls through to the base binding. CreateControlHierarchy then builds,
 * in order, an upper button-bar table, the top-level grid table (or a one-cell form-edit table), a
 * lower button-bar table and the scroller settings. The m_bControlsCreated flag is shared:
 * CreateControlHierarchy sets it and returns early while it is set, and only ClearControlHierarchy
 * resets it, so a clear must come before any rebuild that should show new settings. Paging calls
 * from pager controls go through SetPagingParameters or SetPageProperties, which turn a zero-based
 * row offset into the 1-based CurrentPage and ask for a rebind.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Drawing.Design;
using System.Web.Caching;
using Syncfusion.Drawing;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Syncfusion.Windows.Forms.Grid;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Web.Script.Serialization;
using System.Security.Permissions;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public partial class GridGroupingControl : DataBoundControl, IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, ITableEventsTarget, IScriptProviderService, IScriptControl
    {
        
        #region "IAutoFormat Interface Methods"

        /// <summary>
        /// Both IAutoFormat members hand the call straight to OwnAutoFormatImpl, so auto-format
        /// behaviour lives entirely in that object.
        /// </summary>
        string IAutoFormat.GetAutoFormatCSSLink(string sAutoFormat)
        {
            return (OwnAutoFormatImpl.GetAutoFormatCSSLink(sAutoFormat));
        }

        CommonAutoFormatBase IAutoFormat.GetCurrentAutoFormat()
        {
            return OwnAutoFormatImpl.GetCurrentAutoFormat();
        }

        #endregion "IAutoFormat Interface Methods"
        
        #region DataBindings

        /// <summary>
        /// True when a page count will appear in the output: either some button bar holds a
        /// PageIndexes item, or the top-level caption contains the "{PageCount}" token.
        /// </summary>
        private bool ArePageIndicesRendered
        {
            get
            {
                // Every bar in ButtonBars is scanned, including ones whose Visible is false, so a
                // hidden bar with a PageIndexes item still makes this true.
                foreach (Bar bar in ButtonBars)
                {
                    foreach (BarItem barItem in bar.BarItems)
                    {
                        if (barItem is ButtonBarItem)
                        {
                            ButtonBarItem buttonBarItem = barItem as ButtonBarItem;
                            if (buttonBarItem.ButtonBarItemType == ButtonBarItemType.PageIndexes)
                            {
                                return true;
                            }
                        }
                    }
                }

                // The token match is case-sensitive, so a caption such as "Page 2 of {PageCount}"
                // returns true while "{pagecount}" does not.
                if (TopLevelGroupOptions.CaptionText.IndexOf ("{PageCount}") != -1)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Populates a bound list control with the data from the
        /// data source.
        /// </summary>
        public override void DataBind()
        {
            // At design time the hierarchy is cleared and the base binding still runs below. At
            // runtime the SourceListSet lookup is tried first.
            if (DesignTime)
                ClearControlHierarchy();
            else
            {
                // Looks for an entry whose value, as a string, equals DataSourceID. The entry's
                // key is then used to fetch the SourceListSetEntry from Engine.SourceListSet.
                foreach (System.Collections.DictionaryEntry entry in this.SourceListSet)
                    if (entry.Value.ToString() == this.DataSourceID)
                    {
                        // If no entry is registered under that key, the loop goes on to later
                        // matches and may end in base.DataBind.
                        Syncfusion.Grouping.SourceListSetEntry sourceListEntry = (Syncfusion.Grouping.SourceListSetEntry)Engine.SourceListSet[entry.Key.ToString()];
                        if (sourceListEntry != null)
                        {
                            // The list is assigned only on the first request and only while
                            // inEnsureDataBound is set. In every other case a matching entry still
                            // ends DataBind without any binding.
                            if (!Page.IsPostBack)
                            {
                                if (this.inEnsureDataBound)
                                {
                                    // Binds the engine's list directly and names the table
                                    // descriptor after the entry key, so the engine's own list is
                                    // used instead of a select through the data source control.
                                    this.DataSource = sourceListEntry.List;
                                    ((Syncfusion.Grouping.SourceListDescriptor)this.Table.TableDescriptor).Name = entry.Key.ToString();

                                    // Clearing RequiresDataBinding stops the base class from
                                    // asking for another bind on this request. IsPropertiesChanged
                                    // stays true until CreateControlHierarchy resets it at its
                                    // end.
                                    this.RequiresDataBinding = false;
                                    m_bRequiresBindToNull = false;
                                    IsPropertiesChanged = true;
                                }
                            }

                            // Returning here skips base.DataBind and the m_bRequiresBindToNull
                            // reset that follows it, on postbacks as well.
                            return;
                        }
                    }
            }
            // Reached at design time, when DataSourceID matches no entry, or when the matching key
            // has no engine entry.
            base.DataBind();

            m_bRequiresBindToNull = false;
        }

        #region Dispose
        /// <summary>
        /// In the designer the saved designer images are cleared; at runtime only the Scripter,
        /// when present, is cleared. The base Dispose runs in both cases.
        /// </summary>
        public override void Dispose()
        {
            if (InDesigner)
            {
                ImageHolder.ClearSavedImages();
            }
            else
            {
                if (Scripter != null)
                    Scripter.Clear();
            }
            
            base.Dispose();
        }
        #endregion

        #endregion DataBinding


        #region "Embedding / displaying GridGrouping Themes defined by user"

        #region "Method: RaiseQueryCellText(Syncfusion.Windows.Forms.Grid.GridCellTextEventArgs e)"
        /// <summary>
        /// Provides a method for firing QueryCellText on GridGroupingControl
        /// from the event handlers of RowCellsControl
        /// </summary>
        /// <param name="e"></param>
        public void RaiseQueryCellText(Syncfusion.Windows.Forms.Grid.GridCellTextEventArgs e)
        {
            // Public so that row cell controls can raise the control's protected cell-text events.
            // The four Raise methods below follow the same one-line pattern.
            OnQueryCellText(e);
        }
        #endregion

        #region "Method: RaiseSaveCellText(Syncfusion.Windows.Forms.Grid.GridCellTextEventArgs e)"
        /// <summary>
        /// Provides a method for firing SaveCellText on GridGroupingControl 
        /// from the event handlers of RowCellsControl
        /// </summary>
        /// <param name="e"></param>
        public void RaiseSaveCellText(Syncfusion.Windows.Forms.Grid.GridCellTextEventArgs e)
        {
            OnSaveCellText(e);
        }
        #endregion

        #region "Method: RaiseQueryCellFormattedText(Syncfusion.Windows.Forms.Grid.GridCellTextEventArgs e)"
        /// <summary>
        /// Provides a method for firing QueryCellFormattedText on GridGroupingControl
        /// from the event handlers of RowCellsControl
        /// </summary>
        /// <param name="e"></param>
        public void RaiseQueryCellFormattedText(Syncfusion.Windows.Forms.Grid.GridCellTextEventArgs e)
        {
            OnQueryCellFormattedText(e);
        }
        #endregion

        #region "Method: RaiseParseCommonFormats(Syncfusion.Windows.Forms.Grid.GridCellTextEventArgs e)"
        /// <summary>
        /// Provides a method for firing OnParseCommonFormats on GridGroupingControl
        /// from the event handlers of RowCellsControl
        /// </summary>
        /// <param name="e"></param>
        public void RaiseParseCommonFormats(Syncfusion.Windows.Forms.Grid.GridCellTextEventArgs e)
        {
            OnParseCommonFormats(e);
        }
        #endregion

        #region "Method: RaiseSaveCellFormattedText(Syncfusion.Windows.Forms.Grid.GridCellTextEventArgs e)"
        /// <summary>
        /// Provides a method for firing SaveCellFormattedText on GridGroupingControl
        /// from the event handlers of RowCellsControl
        /// </summary>
        /// <param name="e"></param>
        public void RaiseSaveCellFormattedText(Syncfusion.Windows.Forms.Grid.GridCellTextEventArgs e)
        {
            OnSaveCellFormattedText(e);
        }
        #endregion

        #endregion "Embedding / displaying themes defined by user"

        #region "Persistence Support Methods"
        /// <summary>
        /// Public wrapper over the protected LoadViewState. It is meant to take an object produced
        /// earlier by SaveState.
        /// </summary>
        public void LoadState(object savedState)
        {
            LoadViewState(savedState);
        }        
        #endregion "Persistence Support Methods"        

        #region XmlDeSerilization        

        #region Xml LookAndFeel
        /// <summary>
        /// Reads a look-and-feel description from the XML reader and copies it onto this control's
        /// appearance settings.
        /// </summary>
        public void ApplyXmlLookAndFeel(XmlReader xr)
        {
            GridGroupingLookAndFeel look = GridGroupingLookAndFeel.CreateFromXml(xr);
            look.ApplyTo(this);
        }

        /// <summary>
        /// The inverse of ApplyXmlLookAndFeel: captures the current look into a new
        /// GridGroupingLookAndFeel and writes it as XML.
        /// </summary>
        public void WriteXmlLookAndFeel(XmlWriter xw)
        {
            GridGroupingLookAndFeel look = new GridGroupingLookAndFeel();
            look.InitializeFrom(this);
            look.WriteXml(xw);
        }        
        #endregion Xml LookAndFeel

        #region Xml Schema

        /// <summary>
        /// The XmlSerializer is built once, for the runtime type of the engine field, and cached in
        /// xmlSerializer. ApplyXmlSchema reuses it, so both methods depend on the engine keeping
        /// the same type.
        /// </summary>
        public void WriteXmlSchema(XmlTextWriter xtw)
        {
            if (xmlSerializer == null)
                xmlSerializer = new System.Xml.Serialization.XmlSerializer(this.engine.GetType());

            // Serializes the whole engine, its schema and settings, through the Engine property.
            xmlSerializer.Serialize(xtw, this.Engine);
        }        

        public void ApplyXmlSchema(XmlReader xr)
        {
            if (xmlSerializer == null)
                xmlSerializer = new System.Xml.Serialization.XmlSerializer(this.engine.GetType());

            // Deserializes into a separate GridEngine instead of replacing the control's engine.
            GridEngine ge = xmlSerializer.Deserialize(xr) as GridEngine;

            // take the top level group caption in the aspx/user code over the loaded state.
            if (!this.TopLevelGroupOptions.IsEmpty)
                ge.TopLevelGroupOptions.InheritStyle(this.TopLevelGroupOptions, Syncfusion.Styles.StyleModifyType.ApplyNew);

            // The existing engine object copies its settings from the loaded one, so anything
            // holding a reference to this.engine keeps working with the updated settings.
            this.engine.InitializeFrom(ge);            
        }

        #endregion Xml Schema

        #endregion XmlDeSerilization

        #region "Saving state"
        /// <summary>
        /// Public wrapper over SaveViewState. Its result is what LoadState expects.
        /// </summary>
        public object SaveState()
        {
            return SaveViewState();
        }

        #endregion "Saving state"                


        #region "Print and Print Preview Methods"

        /// <summary>
        /// Does nothing while a record is being edited. Otherwise it records the settings that
        /// limit output, switches to a show-everything layout and rebinds with m_bIsPrinting set.
        /// </summary>
        public void PrintGrid()
        {
            if (!IsEditing)
            {
                CheckBrowseMode();
                
                // save the current state of the properties which would not allow detailed print
                this.ViewState["PageSizeBeforePrint"] = PageSize;
                // The page size, expanded-row state, height and width go into ViewState under
                // "…BeforePrint" keys, so the normal layout can be put back after printing.
                this.ViewState["RowStatesBeforePrint"] = GetExpandedState();
                this.ViewState["HeightBeforePrint"] = this.Height;
                this.ViewState["WidthBeforePrint"] = this.Width;

                // Empty units drop the fixed size so the table grows to fit every row instead of
                // scrolling.
                this.Height = Unit.Empty;
                this.Width = Unit.Empty;

                ((Syncfusion.Grouping.Group)Table.TopLevelGroup).ExpandAllGroups(false);

                //Set the properties that will allow printout of all the grid contents
                PageSize = 0;

                m_bIsPrinting = true;
                string resPath = CssClass;

                //Print out the grid with 0 page size
                this.ggwrmWebResourceManager.GetCommonHtmlWebResourceUrl(EResourceHtml.PrinterCommonTableCSS);
                // Rebinds right away so the printed layout is built on this request.
                DoDataBound();
            }
        }

        /// <summary>
        /// Same steps as PrintGrid. The only difference is that m_bIsPrintPreview is also set, so
        /// later code can tell a preview from a direct print.
        /// </summary>
        public void PrintDialog()
        {
            if (!IsEditing)
            {
                CheckBrowseMode();
                //save the current state of the properties which would not allow detailed print
                this.ViewState["PageSizeBeforePrint"] = PageSize;
                this.ViewState["RowStatesBeforePrint"] = GetExpandedState();
                this.ViewState["HeightBeforePrint"] = this.Height;
                this.ViewState["WidthBeforePrint"] = this.Width;

                this.Height = Unit.Empty;
                this.Width = Unit.Empty;

                ((Syncfusion.Grouping.Group)Table.TopLevelGroup).ExpandAllGroups(false);

                //Set the properties that will allow printout of all the grid contents
                PageSize = 0;
                m_bIsPrinting = true;
                m_bIsPrintPreview = true;
                string resPath = CssClass;

                this.ggwrmWebResourceManager.GetCommonHtmlWebResourceUrl(EResourceHtml.PrinterCommonTableCSS);
                DoDataBound();
            }
        }

        #endregion "Print and Print Preview Methods"

        /// <summary>
        /// Each read increments editControlIndex, so reading it has a side effect. After
        /// ClearControlHierarchy sets the field to -1, the first read returns 0, the next 1, and so
        /// on.
        /// </summary>
        private int NextEditControlIndex
        {
            get
            {
                editControlIndex++;
                return editControlIndex;
            }
        }

        #region "Public Methods"

        /// <summary>
        /// Builds all child controls for one rendering pass. StoreSortedColumns runs on every call,
        /// including ones that return early, while RestoreSortedColumn at the end runs only after a
        /// full build.
        /// </summary>
        public virtual void CreateControlHierarchy()
        {
            StoreSortedColumns();

            // Guard flag: once controls exist, later calls do nothing until ClearControlHierarchy
            // resets m_bControlsCreated.
            if (m_bControlsCreated)
                return;

            // With auto-format on, the designer copies the format's appearance outright. At
            // runtime the format is merged into the existing appearance with ApplyNew.
            if (UseAutoFormat)
            {
                GridAutoFormatSettingBase gridAutoFormatSetting = OwnAutoFormatImpl.GetCurrentAutoFormat();
                if (this.DesignTime)
                {
                    this.Appearance.InitializeFrom(gridAutoFormatSetting.Appearance);
                }
                else
                {
                    this.Appearance.ModifyAppearance(gridAutoFormatSetting.Appearance, Syncfusion.Styles.StyleModifyType.ApplyNew);
                }
            }
            else if (this.DesignTime)
            {
                // At design time without auto-format, the table options style and the appearance
                // are reset to defaults so the designer preview shows plain styling.
                GridTableOptionsStyleInfo.Reset();
                GridTableOptionsStyleInfo defaultStyle = this.GridTableOptionsStyleInfo.Default;

                this.Appearance.Reset();
            }

            // Resources are resolved and the engine and current element are prepared before any
            // table is built, because the table build reads Table and its current record.
            ResolveResourceFiles();

            EnsureEngineInit();
            EnsureCurrentElement();

            // Per-build caches are cleared so nothing from an earlier build leaks in: the current
            // row, visible selected rows, header samples, the lookup of tables by cell id, and the
            // form-edit cell.
            this._currentRow = null;
            visibleSelectedRows.Clear();
            headerSamples.Clear();
            this.pic = null;

            htTablesByTdid.Clear();

            curFormEditCell = null;

            topLevelTable = null;
            nestedTableRendered = false;
            // The flag is set before the child tables are built. Only ClearControlHierarchy sets
            // it back to false.
            m_bControlsCreated = true;

            // create button bars
            for (int i = 0; i < ButtonBars.Count; i++)
            {
                if (((ButtonBar)ButtonBars[i]).Visible)
                {
                    if (((ButtonBar)ButtonBars[i]).RelativePosition == RelativePosition.AboveGrid)
                    {
                        if (tableButtonBarUp == null)
                        {
                            tableButtonBarUp = new System.Web.UI.WebControls.Table();
                            Controls.Add(tableButtonBarUp);
                        }
                        break;
                    }
                }
            }

            // Normal grid rendering is used unless the grid is in a form-edit mode other than
            // inline. The else branch shows the current record as a form.
            if (!IsInFormEditMode() || IsInlineFormEditMode())
            {
                bool isNew = true;

                // CreateWebTable reports through isNew whether it made a fresh table. Child
                // element ids are prefixed with ClientID plus "~OT~", while the server ID uses ID
                // plus "~OT~".
                topLevelTable = CreateWebTable(Table.TopLevelGroup, false, out isNew, this.ClientID + "~OT~");

                topLevelTable.ID = this.ID + "~OT~";

                // prevent table's state from being preserved between postbacks.
                if (EnableChildViewState)
                {
                    // The table's view state simply follows EnableChildViewState.
                    topLevelTable.EnableViewState = true;
                }
                else
                {
                    topLevelTable.EnableViewState = false;
                }

                // A new table is added to Controls. When CreateWebTable returns an existing one,
                // only tableScroller.EnsureChildControls is called, so the table is not added
                // twice.
                if (isNew)
                {
                    Controls.Add(topLevelTable);
                }
                else
                {
                    tableScroller.EnsureChildControls();
                }

                if (ShowGroupDropArea)
                    InitializeGroupDropArea(topLevelTable, this.Table);

                EnsureCurrentElementVisible();

                // In on-demand paging, the on-demand branch of SetPagingParameters binds the page
                // supplied by the handler. Page size 0 is passed so those rows render as they are
                // instead of being paged again.
                InitHtmlTableFromGridTable(topLevelTable, Table, Table.TopLevelGroup, CurrentPage, ((IPagingContainer)this).IsPagingOnDemand ? 0 : PageSize);
            }
            else
            {
                // Form-edit mode wraps the engine's current record in a GridRow whose index is the
                // record's position in its parent child table's display elements. The record is
                // also hosted in a GridFormEditCell.
                Syncfusion.Grouping.Record r = this.CurrentTable.CurrentRecord;
                CurrentRow = new GridRow(r, r.ParentTable as GridTable, this, r.ParentChildTable.DisplayElements.IndexOf(r));
                GridFormEditCell formEditCell = new GridFormEditCell(r);
                this.curFormEditCell = formEditCell;

                #region	Toplevel Table Construction
                // A one-row, one-cell table holds the form-edit cell so that the form takes the
                // grid's place in the layout.
                topLevelTable = new System.Web.UI.WebControls.Table();

                TableRow tblRow = new TableRow();
                topLevelTable.Rows.Add(tblRow);
                tblRow.Cells.Add(formEditCell);
                Controls.Add(topLevelTable);
                #endregion

                ITemplate iTemplate = CurrentFormEditTemplate();

                // The user template is used only when the mode is UseTemplateForm and a template
                // exists. DataBind afterwards evaluates the binding expressions inside the
                // instantiated template. In every other case the default generated form is built.
                if (CurrentFormEditMode() == TableEditMode.UseTemplateForm && iTemplate != null)
                {
                    iTemplate.InstantiateIn(formEditCell);
                    formEditCell.DataBind();
                }
                else
                {
                    #region HTMLContainer
                    InitDefaultEditModeForm();
                    #endregion
                }
            }

            // create button bars
            for (int i = 0; i < ButtonBars.Count; i++)
            {
                if (((ButtonBar)ButtonBars[i]).Visible)
                {

                    if (tableButtonBarDown == null)
                    {
                        tableButtonBarDown = new System.Web.UI.WebControls.Table();
                        Controls.Add(tableButtonBarDown);
                    }
                    // Bars positioned BelowGrid go into the lower table; all others go into the
                    // upper table created by the first loop.
                    AddButtonBarRow((((ButtonBar)ButtonBars[i]).RelativePosition == RelativePosition.BelowGrid) ?
                        tableButtonBarDown : tableButtonBarUp, (ButtonBar)ButtonBars[i]);

                }
            }
            // The paging containers are set up after the bars exist, since the bars can carry
            // paging items.
            SetPagingContainers();
            // call EnsureChildControls to pick up changes in each property
            if (tableScroller != null)
            {
                // Exact string match on the browser name. For "Firefox" the inner table fills the
                // scroller at 100% on each axis the grid has an explicit size for; other browsers
                // get auto width and height styles.
                if (this.Page.Request.Browser.Browser == "Firefox")
                {
                    if (this.Width != Unit.Empty)
                    {
                        this.topLevelTable.Width = Unit.Percentage(100);
                    }
                    if (this.Height != Unit.Empty)
                    {
                        this.topLevelTable.Height = Unit.Percentage(100);
                    }
                }
                else
                {
                    this.topLevelTable.Style.Add("width", "auto");
                    this.topLevelTable.Style.Add("height", "auto");
                }
                // When a nested table has been rendered, frozen rows and columns are switched off
                // in the scroller.
                if (nestedTableRendered)
                {
                    tableScroller.FrozenCols = 0;
                    tableScroller.FrozenRows = 0;
                }
                tableScroller.EnsureChildControls();
                // The scroll position flag is copied after EnsureChildControls, and the current
                // record is scrolled into view only when EnsureCurrentRowVisibility is set.
                tableScroller.ShouldRestoreScrollPosition = m_bShouldRestoreScrollPosition;
                if (EnsureCurrentRowVisibility)
                {
                    ScrollToCurrentRecord();
                }
            }
            RestoreSortedColumn();            
            // Hidden fields for Excel-like editing are created only at runtime, outside the
            // on-load pass, and only when cell or header Excel editing is on.
            if (!DesignTime && !isOnLoad)
            {
                if (this.ExcelEditMode || this.HeaderExcelEdit)
                {
                    createEEHidden(this.CellTypesCollection);
                }
            }
            // OnBeforeRender is raised only after the hierarchy is complete, and
            // IsPropertiesChanged is cleared last, so the next change is noticed again.
            OnBeforeRender(EventArgs.Empty);
            IsPropertiesChanged = false;
        }

        #region "Method: MovePreviousPage"

        /// <summary>
        /// CurrentPage is 1-based and 0 means paging is off. The page moves back only when it is 2
        /// or more, so calling this on page 1 leaves it at 1.
        /// </summary>
        public void MovePreviousPage()
        {
            if (IsPagingOn(CurrentPage, PageSize))
            {
                if (CurrentPage >= 2)
                {
                    CurrentPage -= 1;
                }
            }
        }

        #endregion

        #region "Method: MoveNextPage"

        /// <summary>
        /// Advances only while paging is on, and stops advancing once curPage equals Pages + 1.
        /// </summary>
        public void MoveNextPage()
        {
            int curPage = this.CurrentPage;
            if (IsPagingOn(curPage, PageSize))
            {
                if (curPage != Pages + 1)
                {
                    CurrentPage += 1;
                }
            }
        }

        #endregion

        /// <summary>
        /// Tears down what CreateControlHierarchy built, but only if it was built and only when not
        /// inside an ensure-data-bound pass. Outside those conditions the call does nothing.
        /// </summary>
        public void ClearControlHierarchy()
        {
            if (m_bControlsCreated)
            {
                if (!this.inEnsureDataBound)
                {
                    if (topLevelTable != null)
                    {
                        this.Controls.Remove(topLevelTable);
                        topLevelTable.Page = new Page();
                        topLevelTable.Dispose();
                    }

                    if (tableScroller != null)
                    {
                        this.Controls.Remove(tableScroller);
                        tableScroller.Dispose();
                    }

                    if (tableButtonBarUp != null)
                    {
                        this.Controls.Remove(tableButtonBarUp);
                        tableButtonBarUp.Dispose();
                        // The bar tables are set to null so that CreateControlHierarchy, which
                        // tests them for null, creates fresh ones on the next build.
                        tableButtonBarUp = null;
                    }

                    if (tableButtonBarDown != null)
                    {
                        this.Controls.Remove(tableButtonBarDown);
                        tableButtonBarDown.Dispose();
                        tableButtonBarDown = null;
                    }

                    // Resetting the flags allows the next CreateControlHierarchy call to rebuild.
                    // editControlIndex is set to -1 so NextEditControlIndex starts again at 0.
                    m_bControlsCreated = false;
                    nestedTableRendered = false;
                    editControlIndex = -1;
                }
            }
        }

        /// <summary>
        /// Applies a case-sensitive command to the current table. It does nothing when the table
        /// descriptor disallows editing, and any string other than "Edit", "Update", "Delete" or
        /// "Cancel" is ignored.
        /// </summary>
        public void SetEditingParameters(string editType)
        {
            if (!CurrentTable.TableDescriptor.AllowEdit)
                return;

            switch (editType)
            {
                case "Edit":
                    CurrentTable.BeginEdit();
                    break;

                case "Update":
                    CurrentTable.EndEdit();
                    break;

                // Deletion needs a current record. It goes through the record manager only when a
                // manager exists and DataSourceID is set; otherwise the record deletes itself.
                case "Delete":
                    if (CurrentTable.CurrentRecord != null)
                    {
                        if (CurrentTable.CurrentRecordManager != null)
                        {
                            if (!string.IsNullOrEmpty(this.DataSourceID))
                            {
                                CurrentTable.CurrentRecordManager.DeleteCurrentRecord();
                            }
                            else
                            {
                                CurrentTable.CurrentRecord.Delete();
                            }
                        }
                        else
                        {
                            CurrentTable.CurrentRecord.Delete();
                        }
                    }
                    break;

                case "Cancel":
                    CurrentTable.CancelEdit();
                    break;
            }
        }

        #endregion
        #region "IPagingContainer Inteface Methods"

        /// <summary>
        /// Turns a zero-based row offset into a page number. For example, startRowIndex 40 and
        /// maximumRows 20 give newCurrentPage 2, which becomes CurrentPage 3. A maximumRows of 0
        /// makes the integer division throw DivideByZeroException before any state changes.
        /// </summary>
        void IPagingContainer.SetPagingParameters(int startRowIndex,
            int maximumRows, bool databind)
        {
            int newCurrentPage = startRowIndex / maximumRows;
            this.PageSize = maximumRows;
            // CheckPagingOnDemand ignores the row index and only reports IsPagingOnDemand, so this
            // choice depends on the paging mode alone.
            if (!CheckPagingOnDemand(startRowIndex))
            {              

                // Nothing happens when the requested page is already current (CurrentPage - 1
                // equals the new index).
                if (CurrentPage - 1 != newCurrentPage)
                {
                    bool cancel = false;

                    //inform paging control to get ready for changing the current page
                    if (databind)
                    {
                        // With databind set, handlers get an AboutToChangePos event first and can
                        // cancel it by setting e.Cancel. A cancelled change leaves CurrentPage as
                        // it was.
                        Syncfusion.Grouping.CurrentRecordContextChangeEventArgs e = new Syncfusion.Grouping.CurrentRecordContextChangeEventArgs((Syncfusion.Grouping.CurrentRecordAction)CurrentRecordAction.AboutToChangePos,
                                                                this.CurrentTable, CurrentTable.CurrentElement, true);
                        OnCurrentRecordContextChange(e);
                        cancel = e.Cancel;
                    }

                    if (!cancel)
                    {
                        CurrentPage = newCurrentPage + 1;

                        //inform paging control of the new current page
                        if (databind)
                        {
                            Syncfusion.Grouping.CurrentRecordContextChangeEventArgs args = new Syncfusion.Grouping.CurrentRecordContextChangeEventArgs((Syncfusion.Grouping.CurrentRecordAction)CurrentRecordAction.ChangedPos,
                                                                this.CurrentTable, CurrentTable.CurrentElement, true);
                            OnCurrentRecordContextChange(args);
                        }
                    }

                    // A rebind is requested whenever databind is set and the page differed, even
                    // if a handler cancelled the move.
                    if (databind)
                    {
                        this.RequiresDataBinding = true;
                    }
                }
            }
            else
            {
                // In on-demand mode nothing but PageSize changes unless databind is set.
                if (databind)
                {
                    // Handlers are asked for the rows of the requested range. The current
                    // DataSource is kept when none is supplied.
                    GridPagerOnDemandDataSourceLoadArgs loadDataArgs = new  GridPagerOnDemandDataSourceLoadArgs(startRowIndex, maximumRows);
                    OnPagingContainerDemandDataSourceLoadAvailable(loadDataArgs);

                    if (loadDataArgs.PagedDataSource != null)
                        DataSource = loadDataArgs.PagedDataSource;

                    GridPagerOnDemandTotalRowCountArgs totalRowCountArgs = new GridPagerOnDemandTotalRowCountArgs();

                    OnPagingContainerDemandTotalRowCountAvailable(totalRowCountArgs);

                    // A missing or negative total from the handler is treated as 0 rows.
                    int totalRowCount = totalRowCountArgs.TotalRowCount > 0 ? totalRowCountArgs.TotalRowCount : 0;

                    if (this.TableDescriptor.GroupedColumns.Count > 0)
                    {
                        // With grouped columns and isPassThrough set, all groups are expanded.
                        if (this.isPassThrough)
                            this.Table.ExpandAllGroups();

                        if (!((IPagingContainer)this).IsPagingOnDemand)
                            totalRowCount += GetGroupCount();
                    }

                    // The pager is told the total row count, CurrentPage is moved to the requested
                    // page without the cancelable events, and _isAlreadyPaged records that this
                    // request is already paged.
                    OnPagingContainerTotalRowCountAvailable(new GridPagerEventArgs(startRowIndex, maximumRows, totalRowCount));

                    CurrentPage = newCurrentPage + 1;

                    _isAlreadyPaged = true;
                }
            }
        }
        #endregion

        #region "IPageableItemContainer Members"
        /// <summary>
        /// Same page calculation and event sequence as the non-on-demand branch of
        /// SetPagingParameters. For example, offset 0 with 10 rows gives CurrentPage 1. maximumRows
        /// 0 throws DivideByZeroException in the same way.
        /// </summary>
        void IPageableItemContainer.SetPageProperties(int startRowIndex,
               int maximumRows, bool databind)
        {
            int newCurrentPage = startRowIndex / maximumRows;
            PageSize = maximumRows;

            if (CurrentPage - 1 != newCurrentPage)
            {
                bool cancel = false;

                //inform paging control to get ready for changing the current page
                if (databind)
                {
                    Syncfusion.Grouping.CurrentRecordContextChangeEventArgs e = new Syncfusion.Grouping.CurrentRecordContextChangeEventArgs((Syncfusion.Grouping.CurrentRecordAction)CurrentRecordAction.AboutToChangePos,
                                                                this.CurrentTable, CurrentTable.CurrentElement, true);
                    OnCurrentRecordContextChange(e);
                    cancel = e.Cancel;
                }

                if (!cancel)
                {
                    CurrentPage = newCurrentPage + 1;

                    //inform paging control of the new current page
                    if (databind)
                    {
                        Syncfusion.Grouping.CurrentRecordContextChangeEventArgs args = new Syncfusion.Grouping.CurrentRecordContextChangeEventArgs((Syncfusion.Grouping.CurrentRecordAction)CurrentRecordAction.ChangedPos,
                                                                this.CurrentTable, CurrentTable.CurrentElement, true);
                        OnCurrentRecordContextChange(args);
                    }
                }

                if (databind)
                {
                    this.RequiresDataBinding = true;
                }
            }
        }
        #endregion

        #region "IImagePropertiesOwner Interface Methods"

        /// <summary>
        /// Builds an embedded-resource name by appending the trimmed file name to the grid's image
        /// resource prefix. Any exception, including a null file name or a missing Page, is
        /// swallowed and an empty string is returned.
        /// </summary>
        string IImagePropertiesOwner.GetResolvedImageFilesPath(string filename)
        {
            string rootRelativePath = String.Empty;
            try
            {
                rootRelativePath = Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl), "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Images." + filename.Trim());
            }
            catch (Exception)
            {                
            }
            return (rootRelativePath);
        }
        #endregion

        #region "Events for the Grid"

        /// <summary>
        /// Internal bridge so that table code can raise the protected QueryCoveredRange event.
        /// </summary>
        internal void RaiseQueryCoveredRange(GridTableQueryCoveredRangeEventArgs e)
        {
            OnQueryCoveredRange(e);
        }

        internal void RaiseRecordValueChanging(Syncfusion.Grouping.RecordValueChangingEventArgs e)
        {
        }

        internal void RaiseRecordValueChanged(Syncfusion.Grouping.RecordValueChangedEventArgs e)
        {
        }

        internal void RaiseQueryCustomSummary(GridQueryCustomSummaryEventArgs e)
        {
        }

        internal void RaiseQueryRecordMeetsFilterCriteria(Syncfusion.Grouping.QueryRecordMeetsFilterCriteriaEventArgs e)
        {
        }

        #endregion "Events for the Grid"

        #region "Serialisation and Deserialisation"

        /// <summary>
        /// Notifies the designer that properties of this control are changed
        /// </summary>
        /// 
        internal void RefreshDesigner()
        {
            // RefreshDesigner and OnSerialPropertiesChanged both end in NotifyDesignerOfChanges,
            // so at design time they act the same way.
            NotifyDesignerOfChanges();
        }

        /// <summary>
        /// Notifies the designer that serialized properties of this control are changed
        /// </summary>
        internal void OnSerialPropertiesChanged()
        {
            NotifyDesignerOfChanges();
        }

        #endregion "OnSerialPropertiesChanged"

        #region "validation methods"
        /// <summary>
        /// Returns false and sets errorMessage when the text breaks the cell's validation rules or
        /// cannot be converted to the cell's value type. Rule failures return before the type check
        /// runs.
        /// </summary>
        internal bool ValidateChangedText(Syncfusion.Windows.Forms.Grid.GridStyleInfo style, string sText, ref string errorMessage, GridColumnDescriptor gcd)
        {
            bool retval = true;

            // Builds a view-style cell over the given style so that the cell's validation info,
            // culture and value type can be read from it.
            GridTableCellStyleInfo cell = new GridTableCellStyleInfo((Syncfusion.Styles.StyleInfoIdentityBase)(new GridTableCellViewStyleInfoIdentity((GridTableCellStyleInfo)style, (GridTableCellStyleInfoIdentity)style.Identity)));

            Syncfusion.Windows.Forms.Grid.GridCellValidateValueInfo validationInfo = cell.ReadOnlyValidateValue;
            if (validationInfo != null)
            {
                // check whether a number is required and applicable.
                double result = double.NaN;
                bool isNumber = false;
                // Empty text is never parsed, so it counts as not a number and result stays NaN.
                // With NumberRequired set, empty text fails with the message " is not a valid
                // number.".
                if (sText.Length > 0)
                {
                    // Uses NumberStyles.Any with the cell's culture, so thousands separators,
                    // currency symbols and the culture's decimal sign are accepted.
                    isNumber = double.TryParse(sText, NumberStyles.Any, cell.GetCulture(true).NumberFormat, out result);
                }
                if (validationInfo.NumberRequired && !isNumber)
                {
                    errorMessage = sText + " is not a valid number.";
                    return false;
                }

                // Each range bound is checked only when GridUtil.IsNotValidNumber accepts both the
                // bound and the parsed value. For example, with Minimum 0 and Maximum 100, the
                // text "150" fails the maximum test and returns the rule's ErrorMessage.
                if (!GridUtil.IsNotValidNumber(validationInfo.Minimum) && !GridUtil.IsNotValidNumber(result))
                {
                    retval = result >= validationInfo.Minimum;
                }

                if (retval)
                {
                    if (!GridUtil.IsNotValidNumber(validationInfo.Maximum) && !GridUtil.IsNotValidNumber(result))
                    {
                        retval = result <= validationInfo.Maximum;
                    }
                }

                if (!retval)
                {
                    errorMessage = validationInfo.ErrorMessage;
                    return false;
                }
            }

            // test if the string is of the right data type
            Syncfusion.Windows.Forms.ExceptionManager.SuspendCatchExceptions();
            try
            {
                cell.ApplyFormattedText(sText);

                Syncfusion.Windows.Forms.ExceptionManager.ResumeCatchExceptions();
            }
            catch (Exception e)
            {
                Syncfusion.Windows.Forms.ExceptionManager.ResumeCatchExceptions();

                // When RaiseExceptionCatched returns false, the conversion exception is rethrown
                // to the caller instead of becoming a validation message.
                if (Syncfusion.Windows.Forms.ExceptionManager.RaiseExceptionCatched(this, e) == false)
                    throw e;


                // The message names the text, the column header and the expected type. If the cell
                // has no value type, errorMessage is left unchanged but false is still returned.
                Type type = cell.CellValueType;
                if (type != null)
                {

                    errorMessage = String.Format(TableDescriptor.Localization.DataTypeException, sText, gcd.HeaderText, type.Name);
                }
                return false;
            }

            return true;
        }

        #endregion

        #region "Internal methods "

        #region "Method: IsPagingOn"

        /// <summary>
        /// Paging counts as on only when both the 1-based page and the page size are positive. The
        /// print methods set the page size to 0, which turns it off.
        /// </summary>
        internal bool IsPagingOn(int curPage, int pageSize)
        {
            return (curPage > 0 && pageSize > 0);
        }

        #endregion

        #region "Method: IsPagingOn"

        internal bool IsPagingOn()
        {
            return IsPagingOn(CurrentPage, PageSize);
        }

        #endregion 

        #region "MIsSelectionOn"

        /// <summary>
        /// Selection is on for any list-box selection mode except Disabled; multi-select means
        /// MultiExtended or MultiSimple.
        /// </summary>
        internal bool IsSelectionOn()
        {
            return (TableOptions.ListBoxSelectionMode != SelectionMode.Disabled);
        }
        #endregion

        #region "MIsMultiSelectOn"

        internal bool IsMultiSelectOn()
        {
            return (TableOptions.ListBoxSelectionMode == SelectionMode.MultiExtended || TableOptions.ListBoxSelectionMode == SelectionMode.MultiSimple);
        }
        #endregion

        #region "Method: CreateElementId"

        /// <summary>
        /// Joins the parts with "~". For example, ID "Grid1", elemType "R", level 2 and key "5"
        /// give "Grid1~R~2~5". CreateClientElementId builds the same shape from ClientID.
        /// </summary>
        internal string CreateElementId(string elemType, int level, string key)
        {
            return this.ID + "~" + elemType + "~" + level.ToString() + "~" + key;
        }
        #endregion "Method: CreateElementId"

        #region "Method: CreateClientElementId"

        internal string CreateClientElementId(string elemType, int level, string key)
        {
            return this.ClientID + "~" + elemType + "~" + level.ToString() + "~" + key;
        }
        #endregion "Method: CreateClientElementId"

        internal void SuspendLayout()
        {

        }

        internal void ResumeLayout()
        {

        }

        #region "Method: PrepareForRepaintInDesigner()"

        /// <summary>
        /// The designer redraw only clears the hierarchy, so it is subject to the same guards as
        /// ClearControlHierarchy.
        /// </summary>
        internal void PrepareForRepaintInDesigner()
        {

            ClearControlHierarchy();
        }

        #endregion "Method: PrepareForRepaintInDesigner()"

        #region "GetBarButtonStyleAttributes"

        /// <summary>
        /// Fixed CSS for bar buttons, plus border entries from AddBtnBordersAttributes in
        /// BarButtonBorderColor. Hashtable.Add throws on a duplicate key, so the helper must not
        /// add any of these keys again.
        /// </summary>
        internal Hashtable GetBarButtonStyleAttributes()
        {
            // get style attributes
            Hashtable styleAttributes = new Hashtable();

            styleAttributes.Add("cursor", "default");
            styleAttributes.Add("overflow", "hidden");
            styleAttributes.Add("text-align", "center");
            styleAttributes.Add("vertical-align", "middle");
            styleAttributes.Add("padding", "0");

            AddBtnBordersAttributes(styleAttributes, BarButtonBorderColor);

            return styleAttributes;

        }
        #endregion "GetBarButtonStyleAttributes"

        #region "GetColumnHeaderStyleAttributes"

        internal Hashtable GetColumnHeaderStyleAttributes()
        {
            Hashtable styleAttributes = new Hashtable();

            // if we're not using flatstyle, then apply borders
            // otherwise use the header cell borders or a 1 px left border

            if (!FlatStyle && !HotTrack)
            {
                // Without flat style or hot tracking, the button-style borders are used.
                AddBtnBordersAttributes(styleAttributes, Color.Empty);
            }
            else if (Appearance.ColumnHeaderCell.HasBorders)
            {

                GridBordersInfo borders = Appearance.ColumnHeaderCell.Borders;

                // The left border's style and colour are used for every side, and the width "1px
                // 0px 0px 1px" draws only the top and left edges.
                string styleChosen = borders.Left.Style.ToString();
                styleAttributes.Add("border-style", styleChosen);
                styleAttributes.Add("border-width", "1px 0px 0px 1px");
                styleAttributes.Add("border-color", ColorTranslator.ToHtml(borders.Left.Color));
            }
            else
            {

                // Fallback: a 1px solid left border in the system ControlDark colour.
                styleAttributes.Add("border-left-style", "solid");
                styleAttributes.Add("border-left-width", "1px");
                styleAttributes.Add("border-left-color", ColorTranslator.ToHtml(SystemColors.ControlDark));
            }

            return styleAttributes;

        }


        #endregion "GetColumnHeaderStyleAttributes"

        #region "GetExpandButtonStyleAttributes"

        /// <summary>
        /// Border entries come first, then centred content and the expand button's back colour as a
        /// CSS background.
        /// </summary>
        internal Hashtable GetExpandButtonStyleAttributes()
        {
            Hashtable styleAttributes = new Hashtable();

            AddBtnBordersAttributes(styleAttributes, ExpandButtonBorderColor);
            styleAttributes.Add("text-align", "center");
            styleAttributes.Add("vertical-align", "middle");
            styleAttributes.Add("background-color", ColorTranslator.ToHtml(ExpandButtonBackColor));

            return styleAttributes;

        }
        #endregion "GetExpandButtonStyleAttributes"

        #region "GetGroupingButtonStyleAttributes"

        internal Hashtable GetGroupingButtonStyleAttributes()
        {
            Hashtable styleAttributes = new Hashtable();

            // Only non-flat grouping buttons get button borders. Alignment is added in every case.
            if (!FlatStyle)
            {
                AddBtnBordersAttributes(styleAttributes, Color.Empty);
            }

            styleAttributes.Add("text-align", "center");
            styleAttributes.Add("vertical-align", "middle");

            return styleAttributes;

        }
        #endregion "GetGroupingButtonStyleAttributes"

        #region "GetDraggingHeaderStyleAttributes"

        internal Hashtable GetDraggingHeaderStyleAttributes()
        {
            Hashtable styleAttributes = new Hashtable();

            // Light top and left edges with dark bottom and right edges give the dragged header a
            // raised look.
            styleAttributes.Add("border-style", "solid");
            styleAttributes.Add("border-width", "1");

            styleAttributes.Add("border-left-color", ColorTranslator.ToHtml(brightBtnBorder));
            styleAttributes.Add("border-top-color", ColorTranslator.ToHtml(brightBtnBorder));
            styleAttributes.Add("border-right-color", ColorTranslator.ToHtml(darkBtnBorder));
            styleAttributes.Add("border-bottom-color", ColorTranslator.ToHtml(darkBtnBorder));
            styleAttributes.Add("cursor", "default");

            return styleAttributes;

        }
        #endregion "GetDraggingHeaderStyleAttributes"



        /// <summary>
        /// Gets the total number of records in the 
        /// data source bound to the data bound control.
        /// </summary>
        /// <returns></returns>
        public int GetTotalRecordsCount()
        {
            // Binds first when the table has no records, then prefers the data source's
            // TotalRowCount whenever it is not -1. Otherwise it falls back to the number of
            // records in the table.
            int retval = -1;

            if (this.Table.Records.Count == 0)
                this.DataBind();

            if (this.SelectArguments.TotalRowCount != -1)
                retval = this.SelectArguments.TotalRowCount;
            else
                retval = this.Table.Records.Count;

            return retval;
        }


        #region "Method: GetColumnHeaderStyleName"

        /// <summary>
        /// Gets the CSS name used for the column header cells.
        /// </summary>
        /// <returns>the CSS name used for the Column/HeaderCells</returns>
        internal string GetColumnHeaderStyleName()
        {
            // Each style name is UniqueID with colons and underscores removed by Utils, plus a
            // two-letter suffix per element kind (CH, DH, EB, GB, BB). This ties the CSS class to
            // this grid instance.
            return Utils.StripUnderline(Utils.StripColon(this.UniqueID)) + "CH";
        }

        #endregion "GetColumnHeaderStyleName"

        #region "Method: GetDraggingHeaderStyleName"

        /// <summary>
        /// Gets the CSS name used for the Column/HeaderCells as the header cells are dragged.
        /// </summary>
        /// <returns></returns>
        internal string GetDraggingHeaderStyleName()
        {
            return Utils.StripUnderline(Utils.StripColon(this.UniqueID)) + "DH";
        }

        #endregion "GetDraggingHeaderStyleName"

        #region "Method: GetExpandButtonStyleName"

        /// <summary>
        /// Gets the CSS name used for the Expand/Collapse boxes.
        /// </summary>
        /// <returns>the CSS name used for the Expand/Collapse boxes.</returns>
        internal string GetExpandButtonStyleName()
        {
            return Utils.StripUnderline(Utils.StripColon(this.UniqueID)) + "EB";
        }

        #endregion "GetExpandButtonStyleName"

        #region "Method: GetGroupingButtonStyleName"

        /// <summary>
        /// Gets the CSS name used for the grouping buttons.
        /// </summary>
        /// <returns></returns>
        internal string GetGroupingButtonStyleName()
        {
            return Utils.StripUnderline(Utils.StripColon(this.UniqueID)) + "GB";
        }

        #endregion "GetGroupingButtonStyleName"

        #region "Method: GetBarButtonStyleName"

        /// <summary>
        /// Gets the CSS name used for the bar buttons, like buttons that add/remove records.
        /// </summary>
        /// <returns></returns>
        internal string GetBarButtonStyleName()
        {
            return Utils.StripUnderline(Utils.StripColon(this.UniqueID)) + "BB";
        }

        #endregion "GetBarButtonStyleName"

        #region "Method: GetNewSortingOrder"

        /// <summary>
        /// Sorting order control. Changes ordering by one using the
        /// following sequence: no ordering -> ascending -> descending -> ascending
        /// </summary>
        /// <param name="currentOrder">The current ordering used by the control </param>
        /// <returns>The new ordering to be used by the control.  </returns>
        internal SortingOrder GetNewSortingOrder(SortingOrder currentOrder)
        {
            // return the new sorting order given the current
            switch (currentOrder)
            {
                case SortingOrder.None:
                    //no sorting previously, so set ascending
                    return SortingOrder.Ascending;

                case SortingOrder.Ascending:
                    //sorting was ascending
                    return SortingOrder.Descending;

                // Descending, and any other value, goes back to Ascending, so this never returns
                // None and a header click never removes a sort.
                default:
                    return SortingOrder.Ascending;
            }
        }
        #endregion

        #region "Method: GetCurrentSortingOrder"

        /// <summary>
        /// Gets the current sorting order. 
        /// </summary>
        /// <param name="column"> the column for which we need to find the sort order </param>
        /// <returns></returns>
        internal SortingOrder GetCurrentSortingOrder(GridColumnDescriptor column)
        {
            // The column is looked up by MappingName in the sort list. Any direction other than
            // Ascending is reported as Descending, and a column missing from the list gives None.
            SortingOrder currentOrder = SortingOrder.None;
            int xColIndex = column.TableDescriptor.SortedColumns.IndexOf(column.MappingName);
            if (xColIndex != -1)
            {
                if (column.TableDescriptor.SortedColumns[xColIndex].SortDirection == System.ComponentModel.ListSortDirection.Ascending)
                {
                    currentOrder = SortingOrder.Ascending;
                }
                else
                    currentOrder = SortingOrder.Descending;
            }
            return currentOrder;
        }
        #endregion

        #region "Method: SetNewSortingOrder"

        /// <summary>
        /// Sets the sorting order
        /// </summary>
        /// <param name="column">The column for which we need to set the sort order </param>
        /// <param name="order">The sort order that needs to be given to the column</param>
        internal void SetNewSortingOrder(GridColumnDescriptor column, SortingOrder order)
        {
            // apply the new sorting order to the column
            switch (order)
            {
                case SortingOrder.None:
                    // None removes the column from the sort list. The other cases add it at the
                    // end, or change only the direction of an existing entry so that its place
                    // among the sort keys stays the same.
                    column.TableDescriptor.SortedColumns.Remove(column.MappingName);
                    break;

                case SortingOrder.Ascending:
                    {
                        if (!column.TableDescriptor.SortedColumns.Contains(column.MappingName))
                            column.TableDescriptor.SortedColumns.Add(column.MappingName, System.ComponentModel.ListSortDirection.Ascending);
                        else
                            column.TableDescriptor.SortedColumns[column.MappingName].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    }
                    break;

                case SortingOrder.Descending:
                    {
                        if (!column.TableDescriptor.SortedColumns.Contains(column.MappingName))
                            column.TableDescriptor.SortedColumns.Add(column.MappingName, System.ComponentModel.ListSortDirection.Descending);
                        else
                            column.TableDescriptor.SortedColumns[column.MappingName].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    }
                    break;
            }
        }
        #endregion

        #region PagerControl
        /// <summary>
        /// The row index is not used; the result depends only on the IPagingContainer
        /// paging-on-demand setting.
        /// </summary>
        internal bool CheckPagingOnDemand(int startRowIndex)
        {
            return ((IPagingContainer)this).IsPagingOnDemand;
        }
        #endregion


        #endregion "Internal methods "

        #region IPageableItemContainer Members
        /// <summary>
        /// Outside design mode, the call goes to _pagingContainer, which is set to this control the
        /// first time it is null. In design mode the call is ignored.
        /// </summary>
        public virtual void SetPagingParameters(int startRowIndex, int maximumRows, bool databind)
        {
            if (!this.DesignMode)
            {
                if (_pagingContainer == null)
                {
                    _pagingContainer = this;
                }
                _pagingContainer.SetPagingParameters(startRowIndex, maximumRows, databind);
            }
        }


        #endregion

        #region "Protected methods "

        #region "Method: OnQueryCoveredRange"
        /// <summary>
        /// Fires the QueryCoveredRange event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnQueryCoveredRange(GridTableQueryCoveredRangeEventArgs e)
        {
            // Raises QueryCoveredRange only when at least one handler is attached.
            if (queryCoveredRange != null)
                this.queryCoveredRange(this, e);
        }
        #endregion

        #region "Method: OnPageSizeChanging"

        protected virtual void OnPageSizeChanging(ref PageSizeEventArgs e)
        {
            // Handlers are stored in the control's Events list under EventPageSizeChanging. The
            // changed and row-data-bound methods below use their own keys in the same way.
            PageSizeEventHandler handler = (PageSizeEventHandler)(this.Events[EventPageSizeChanging]);
            if (handler != null)
                handler(this, e);
        }

        #endregion "Method: OnPageSizeChanging"

        #region "Method: OnPageSizeChanged"

        protected virtual void OnPageSizeChanged(ref PageSizeEventArgs e)
        {
            PageSizeChangedEventHandler handler = (PageSizeChangedEventHandler)(this.Events[EventPageSizeChanged]);
            if (handler != null)
                handler(this, e);
        }

        #endregion "Method: OnPageSizeChanged"

        #region Event methods

        internal virtual void OnRowDataBound(RowDataBoundEventArgs e)
        {
            RowDataBoundEventHandler handler = (RowDataBoundEventHandler)(this.Events[EventRowDataBound]);
            if (handler != null)
                handler(this, e);
        }
        #endregion
        #endregion

    }
}
