/*
 * Holds part of a data-bound ASP.NET grid control: dictionaries that map cell types to cell
 * positions, header columns to read-only flags, and row keys to record ids, plus the server-side
 * code that fills and reads them. ResolveRow stores the record id behind the row key taken from
 * cellindex. ProcessEdit later uses that mapping to find the record for each cell edit posted from
 * the client, or renames a column header when the edit targets the header row. createEEHidden
 * turns the cell-type dictionary into a hidden panel of editor controls added to the control tree,
 * after ComboCollectCheck removes combo cells whose column has no list data. The remaining members
 * are settings: values kept in view state and the names of client-side script handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Xml.Serialization;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Permissions;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Syncfusion.Collections;
using Syncfusion.Grouping;
using Syncfusion.Grouping.InformationModel.Serialization;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Linq;
using Syncfusion.Grouping.Excel;
using Syncfusion.XlsIO;
using Syncfusion.Grouping.Implementation;
using System.Web.UI.Design;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode;
using Utilities = Syncfusion.Web.UI.WebControls.Shared.Utilities;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	#region DataControl  Docs

	/// <summary>
	/// Provides the functionality for the GridGroupingControl
	/// </summary>
	/// <seealso cref="T:Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl"/>
	/// <seealso cref="T:Syncfusion.Grouping.ITableEventsTarget"/>
	/// <seealso cref="T:System.ComponentModel.ICustomTypeDescriptor"/>
	/// <seealso cref="T:Syncfusion.Web.UI.WebControls.Shared.Common.IAutoFormat"/>
	/// <seealso cref="T:System.Web.UI.IPostBackEventHandler"/>
	/// <seealso cref="T:System.Web.UI.WebControls.WebControl"/>
	[PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
    [Designer(typeof(GridGroupingWebControlDesigner), typeof(IDesigner))]
    [ToolboxBitmap(typeof(GridGroupingControl), "ToolboxIcons.GridGroupingControl.bmp")]
    [ToolboxData("<{0}:GridGroupingControl runat=server></{0}:GridGroupingControl>")]
    public partial class GridGroupingControl : DataBoundControl, Syncfusion.Web.UI.WebControls.Shared.Common.IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, Syncfusion.Grouping.ITableEventsTarget, IScriptProviderService, IScriptControl
    {

        #endregion DataControl  Docs

        #region private fields
        /// <summary>
        /// Default text for the waiting popup; being private, it is readable by members of
        /// GridGroupingControl in any part of the partial class.
        /// </summary>
        private const string c_sDefaultWaitingPopupText = "Loading...";

        internal const string GridVirtualDir = "/Syncfusion_6_3_0_2/Resources/GroupingGridWeb/";
        private const string c_sColumnSizerSuffix = "ColumnSizer";
        internal const string ImagesDir = "Images/";
        internal const string ScriptsDir = "Scripts/";

        ///<summary>
        ///contain collection of cell types.
        ///</summary> 
        internal Dictionary<string, List<string>> CellCollection;
        /// <summary>
        /// Backing field of RowCollection; it maps a row key (the part of cellindex before the
        /// first ':') to the id of the record shown in that row.
        /// </summary>
        internal Dictionary<string, int> rowdic;

        /// <summary>
        /// contain collection of Header cell types.
        /// </summary>
        internal Dictionary<string, bool> HeaderCollection;

        private bool m_bIsPrinting;
        private bool m_bIsPrintPreview;
        private SortColumnDescriptorCollection m_scdcStoredSortedColumns;

        private GridEngine engine;
        private bool m_bControlsCreated;

        private System.Web.UI.WebControls.Table tableButtonBarUp;
        private System.Web.UI.WebControls.Table tableButtonBarDown;
        private System.Web.UI.WebControls.Table topLevelTable;

        private Options options;
        private Images images;
        private ButtonTooltips buttonTooltips;
        private GroupingGridWebResourceManager ggwrmWebResourceManager;
        private bool m_bRequiresBindToNull;


        private GridAutoFormatImpl m_mafAutoFormatImpl;

        private SourceListDataSource m_slds;
        internal Record CorrectParentRecord;

        #region Printing and Pagination
        internal PageInfoCollection pic;
        #endregion

        GridFormEditCell curFormEditCell;


        private TableScroller tableScroller;
        private GridRow _currentRow;

        private bool ensureCurrentRecordVisible;

        internal bool recordUpdateUnsuccessful;

        private ButtonBarCollection buttonBars;
        private ITemplate barBtnTemplate;
        private ITemplate groupDropAreaTemplate;

        private bool forceFocusOnGrid;

        private bool nestedTableRendered;

        private OnSearchTextEventHandler invokeOnSearchText;

        private ButtonBar pagerBar;

        private ButtonBar navigatorBar;

        #endregion

        #region Event fields and handlers

        private CreateEngineEventHandler invokeOnCreateEngine;

        #region invokers for event handling

        #region invokeOnColumnOrderChanged
        private FieldValueEventHandler invokeOnColumnOrderChanged;
        #endregion //invokeOnColumnOrderChanged

        #region invokeOnSortColumnsChanged
        private FieldValueEventHandler invokeOnSortColumnsChanged;
        #endregion //invokeOnSortColumnsChanged

        /// <summary>
        /// Implementor of the ITableEventsTarget
        /// </summary>
        Syncfusion.Grouping.ITableEventsTarget tableEventsTarget;

        #region invokeOnGroupingColumnsChanged
        private GroupEventHandler invokeOnGroupingColumnsChanged;
        #endregion //invokeOnGroupingColumnsChanged

        #region invokeOnGroupingColumnsChanging
        private GroupEventHandler invokeOnGroupingColumnsChanging;
        #endregion //invokeOnGroupingColumnsChanging

        #region invokeOnBeginEditRecord
        private TableEventHandler invokeOnBeginEditRecord;
        #endregion //invokeOnBeginEditRecord

        #region invokeOnAggregateLevelChanging
        private GroupEventHandler invokeOnAggregateLevelChanging;
        #endregion //invokeOnAggregateLevelChanging

        private DisplayElementChangedEventHandler invokeOnDisplayElementChanged;

        private TableListChangedEventHandler invokeOnTableListChanged;

        #region invokeOnRecordDoubleClick
        private EventHandler<Syncfusion.Web.UI.WebControls.Grid.Grouping.RecordDoubleClickEventArgs> invokeOnRecordDoubleClick;
        #endregion //invokeOnRecordDoubleClick

        #region invokeOnSelectionChanged
        private SelectedRecordsChangedEventHandler invokeOnSelectionChanged;

        #endregion //invokeOnSelectionChanged

        #region invokeOnRecordChanged
        private RecordChangedEventHandler invokeOnRecordChanged;
        #endregion //invokeOnRecordChanged

        #region invokeOnCancelEditRecord
        private RecordEventHandler invokeOnCancelEditRecord;
        #endregion //invokeOnCancelEditRecord

        #region invokeOnRecordChanging
        private RecordChangedEventHandler invokeOnRecordChanging;
        #endregion //invokeOnRecordChanging

        #region invokeOnLevelChanged
        private GroupEventHandler invokeOnLevelChanged;
        #endregion //invokeOnLevelChanged

        #region invokeOnEndEditRecord
        private TableEventHandler invokeOnEndEditRecord;
        #endregion //invokeOnEndEditRecord

        #region invokeOnRecordDeleting
        private DisplayElementChangingEventHandler invokeOnRecordDeleting;
        #endregion //invokeOnRecordDeleting

        #region invokeOnRecordDeleted
        private TableEventHandler invokeOnRecordDeleted;
        #endregion //invokeOnRecordDeleted

        /// <summary>
        /// Happens when some fatal serialization/deserialization exception is thrown.
        /// </summary>
        private EventHandler<SerializationEventArgs> invokeOnSerializationError;

        private CurrentRecordContextChangeEventHandler invokeOnCurrentRecordContextChanged;

        private RecordEventHandler invokeOnRecordRemoving;

        private RecordValueChangedEventHandler invokeOnRecordValueChanged;

        private RecordEventHandler invokeOnRecordRemoved;

        private TableEventHandler invokeOnRecordAdding;

        private RecordValueChangingEventHandler invokeOnRecordValueChanging;

        private TableEventHandler invokeOnRecordAdded;

        private GroupEventHandler invokeOnFrozenColumnCountChanged;

        private RecordEventHandler invokeOnSaveRecord;

        private ExceptionRaisedEventHandler invokeOnExceptionRaised;

        private RecordEventHandler invokeOnCancelRecord;

        private GroupEventHandler invokeOnHeaderIndentChanging;

        private SelectedRecordsChangedEventHandler invokeOnQuerySelectionChanged;

        private TableListChangedEventHandler invokeOnTableListChanging;

        private TableEventHandler invokeOnSectionVisibilityChanged;

        private RecordEventHandler invokeOnExpandingCollapsingChildRecord;

        private GroupEventHandler invokeOnBeforeParseSort;

        private GroupEventHandler invokeOnQueryTitleElementWidth;

        private GroupEventHandler invokeOnQueryTitleElementHeight;
        #endregion

        internal PropertyDescriptorCollection pdcCache;
        private PropertyDescriptorCollection typeProperties;

        private GridDataSourceControlRowUpdateEventHandler invokeOnRowUpdating;
        private GridDataSourceControlRowUpdatedEventHandler invokeOnRowUpdated;
        private GridDataSourceControlRowDeleteEventHandler invokeOnRowDeleting;
        private GridDataSourceControlRowDeletedEventHandler invokeOnRowDeleted;
        private GridDataSourceControlRowAddingEventHandler invokeOnRowAdding;
        private GridDataSourceControlRowAddedEventHandler invokeOnRowAdded;

        /// <summary>
        /// Position of the cell being processed, as segments joined by ':'; ResolveRow uses only
        /// the first segment as the row key, so for a value such as "R3:C5" the key is "R3".
        /// </summary>
        public string cellindex;
        private int _totalRowCount;
        private IPagingContainer _pagingContainer;
        private GridGroupingWebControlDesigner designer;
        private XmlSerializer xmlSerializer;
        internal bool isOnLoad;
        private JScriptSerializer scripter;
        private bool inEnsureDataBound;
        private bool _isAlreadyPaged;

        private GridTableQueryCoveredRangeEventHandler invokeOnQueryCoveredRange;
        private GridGroupingControl.GroupDropAreaHandler invokeOnGroupDropArea;
        private GridTableCellStyleInfoEventHandler invokeOnQueryCellStyleInfo;
        private Syncfusion.Windows.Forms.Grid.GridCellTextEventHandler invokeOnQueryCellText;
        private Syncfusion.Windows.Forms.Grid.GridCellTextEventHandler invokeOnQueryCellFormattedText;
        private Syncfusion.Windows.Forms.Grid.GridCellTextEventHandler invokeOnSaveCellText;
        private Syncfusion.Windows.Forms.Grid.GridCellTextEventHandler invokeOnSaveCellFormattedText;
        private Syncfusion.Windows.Forms.Grid.GridCellTextEventHandler invokeOnCellTextChanged;
        private BeforeRenderEventHandler invokeOnBeforeRender;
        private RecreateControlsEventHandler invokeOnBeforeRecreateControls;
        private RecreateControlsEventHandler invokeOnAfterRecreateControls;
        private GridQueryFilterBarChoicesEventHandler invokeOnQueryFilterBarChoices;

        public object state;
        internal JavaScriptSerializer JSerializer;
        internal bool isPassThrough;

        #endregion

        /// <summary>
        /// Gets or sets collection of Cell types. 
        /// </summary>
        internal Dictionary<string, List<string>> CellTypesCollection
        {
            get
            {
                // Created lazily so the getter never returns null; assigning null through the
                // setter only resets it, and the next read starts a new empty dictionary.
                if (CellCollection == null)
                {
                    CellCollection = new Dictionary<string, List<string>>();
                }
                return CellCollection;
            }
            set
            {
                CellCollection = value;
            }
        }

        /// <summary>
        /// Gets or sets collection of HeaderCell types. 
        /// </summary>
        internal Dictionary<string, bool> HeaderTypeCollection
        {
            get
            {
                // Same lazy creation as CellTypesCollection: the getter never hands out null, even
                // after null is assigned.
                if (HeaderCollection == null)
                {
                    HeaderCollection = new Dictionary<string, bool>();
                }
                return HeaderCollection;
            }
            set
            {
                HeaderCollection = value;
            }
        }

        /// <summary>
        /// Gets or sets collection of record ids by row index. 
        /// </summary>
        internal Dictionary<string, int> RowCollection
        {
            get
            {
                // Lazily created on first read, so ResolveRow and ProcessEdit can call ContainsKey
                // without a null check.
                if (rowdic == null)
                {
                    rowdic = new Dictionary<string, int>();
                }
                return rowdic;
            }
            set
            {
                rowdic = value;
            }
        }

        /// <summary>
        /// to maintain a collection of cell types of the grid control columns
        /// </summary>
        /// <param name="cellType">Column type</param>
        /// <param name="rangeInfo">Row and column index</param>
        private void ResolveCellTypeList(string cellType, string rangeInfo)
        {
            // The list is created on the first cell of a type, so later calls append to it; the
            // same rangeInfo added twice is kept twice.
            if (!CellTypesCollection.ContainsKey(cellType))
            {
                CellTypesCollection.Add(cellType, new List<string>());
            }

            List<string> cList = CellTypesCollection[cellType];
            cList.Add(rangeInfo);
            // Removing and re-adding the key stores the same list instance again, so afterwards
            // the entry holds the list with rangeInfo appended.
            CellTypesCollection.Remove(cellType);
            CellTypesCollection.Add(cellType, cList);
        }

        /// <summary>
        /// to maintain a collection of header cell types of the grid control columns
        /// </summary>
        /// <param name="ColIndex">Column index</param>
        /// <param name="ReadOnly">Read Only property value</param>
        private void ResolveHeaderTypeList(string ColIndex, bool ReadOnly)
        {

            // With a row header, grid column 0 is the header cell itself and is ignored, and grid
            // column 3 is stored under key "2", the visible-column index.
            int index = 0;
            if (this.TableOptions.ShowRowHeader)
            {
                // Convert.ToInt32 throws FormatException for non-numeric text; a null ColIndex
                // converts to 0 and is therefore treated as the row header cell.
                if (Convert.ToInt32(ColIndex) != 0)
                {
                    index = Convert.ToInt32(ColIndex) - 1;
                }
                else
                {
                    return;
                }
            }

            // A later call for the same column overwrites the earlier flag, so the last read-only
            // value passed in wins.
            if (!HeaderTypeCollection.ContainsKey(index.ToString()))
            {
                HeaderTypeCollection.Add(index.ToString(), ReadOnly);
            }
            else
            {
                HeaderTypeCollection[index.ToString()] = ReadOnly;
            }
        }

        /// <summary>
        /// Records which record is shown in a row, so that client edits, which name cells by
        /// position, can be traced back to a record id in ProcessEdit.
        /// </summary>
        private void ResolveRow(GridRow row)
        {

            // Nothing is stored when no cell position is set or when the row has no record.
            if (cellindex != null)
            {
                string[] SplitRowCol = this.cellindex.Split(':');
                if (row.Record != null)
                {
                    int id = row.Record.Id;

                    // The first record seen for a row key wins; later rows with the same key leave
                    // the mapping unchanged unless RowCollection is cleared or replaced.
                    if (!RowCollection.ContainsKey(SplitRowCol[0]))
                    {
                        RowCollection.Add(SplitRowCol[0], id);
                    }
                }
            }

        }

        /// <summary>
        /// Applies the cell and column header edits posted from the client.
        /// </summary>
        /// <param name="editData">Serialized array of edited cell positions and their new values</param>
        private void ProcessEdit(string editData)
        {
            try
            {
                // editData is read as a JSON array of two-element arrays: a cell key and the new
                // text. If the result is not an array, edits is null and the Length access throws,
                // which the catch below absorbs.
                Array edits = new JavaScriptSerializer().DeserializeObject(editData) as Array;
                // All edits of one post are applied inside a single BeginEdit/EndEdit pair on
                // Table; EndEdit runs on both the normal and the exception path so the table does
                // not stay in edit mode.
                Table.BeginEdit();
                // One args instance is reused for every edit, so a handler that keeps a reference
                // to it will see later edits overwrite its values.
                EditingChangedEventArgs args = new EditingChangedEventArgs();
                for (int i = 0; i < edits.Length; i++)
                {
                    char[] trimChars = new char[] { 'R', 'C' };
                    Array edit = (Array)edits.GetValue(i);
                    // For a key such as "R3:C5", trimming 'R' and 'C' from both ends gives "3:C5"
                    // and the split gives ["3", "C5"]; a header key such as "H:C2" keeps its "H"
                    // because only R and C are trimmed.
                    string[] rowCol = edit.GetValue(0).ToString().Trim(trimChars).Split(':');
                    if (rowCol[0] != "H")
                    {
                        // The parsed number is not kept; the call only makes a non-numeric row
                        // segment throw, which ends the whole batch in the catch block and skips
                        // the remaining edits.
                        int.Parse(rowCol[0]);
                        // The untrimmed first segment, e.g. "R3", is the lookup key, in the same
                        // form ResolveRow stored from cellindex.
                        string[] cellKey = edit.GetValue(0).ToString().Split(':');
                        // Edits for a row key with no recorded id are skipped without any notice.
                        if (RowCollection.ContainsKey(cellKey[0]))
                        {
                            int recordId = RowCollection[cellKey[0]];
                            // Linear search over CurrentTable.Records by id; the break after the
                            // first match stops the scan, so each edit changes at most one record.
                            foreach (Record item in CurrentTable.Records)
                            {
                                // A record that is not a GridRecord makes this cast throw, which
                                // ends the batch like any other failure.
                                GridRecord record = (GridRecord)item;
                                if (record.Id != recordId)
                                {
                                    continue;
                                }

                                // "C5" becomes index 5 into VisibleColumns; an index outside the
                                // collection throws and ends the batch.
                                GridVisibleColumnDescriptor column = TableDescriptor.VisibleColumns[int.Parse(rowCol[1].Trim('C'))];
                                string columnName = TableDescriptor.GetColumnDescriptor(column.Name).ToString();
                                object previousValue = record.GetValue(columnName);
                                string newValue = edit.GetValue(1).ToString();
                                // Empty text is stored as DBNull, so the field becomes a database
                                // null rather than an empty string; other text has leading and
                                // trailing '$' removed, e.g. "$12.50" is stored as "12.50".
                                if (newValue == "")
                                {
                                    record.SetValue(columnName, DBNull.Value);
                                }
                                else
                                {
                                    record.SetValue(columnName, newValue.Trim('$'));
                                }
                                args.Action = EditingChangeAction.RowEdit;
                                args.Column = TableDescriptor.GetColumnDescriptor(column.Name);
                                args.PreviousInstance = previousValue;
                                // ChangedInstance gets the raw posted text, including any '$', not
                                // the trimmed value passed to SetValue.
                                args.ChangedInstance = newValue;
                                OnEditingChanged(args);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A header edit renames a column instead of changing data; with a row
                        // header, posted column C3 refers to visible column 2, because the row
                        // header takes grid column 0.
                        args.Action = EditingChangeAction.ColumEdit;
                        int columnIndex = int.Parse(rowCol[1].Trim('C'));
                        if (this.TableOptions.ShowRowHeader)
                        {
                            columnIndex--;
                        }
                        GridVisibleColumnDescriptor headerColumn = TableDescriptor.VisibleColumns[columnIndex];
                        args.Column = TableDescriptor.GetColumnDescriptor(headerColumn.Name);
                        // The old header text is read before HeaderText is overwritten, so
                        // OnEditingChanged handlers receive both the old and the new text.
                        args.PreviousInstance = args.Column.HeaderText;
                        args.Column.HeaderText = edit.GetValue(1).ToString();
                        args.ChangedInstance = edit.GetValue(1).ToString();
                        OnEditingChanged(args);
                    }
                }
                Table.EndEdit();
            }
            catch (Exception)
            {
                // Any failure, such as bad JSON, a bad index or a failed SetValue, ends the edit
                // and drops the rest of the batch without raising an error; values already set on
                // records are not rolled back here.
                Table.EndEdit();
            }
        }

        #region MonthCalendar
        #region Functions

        /// <summary>
        /// Creates the hidden edit element controls used for in-place editing
        /// </summary>
        /// <param name="cell">Dictionary containing column name(key) and list of row, column index(value)</param>
        private void createEEHidden(Dictionary<string, List<string>> cell)
        {
            // Runs first so that combo cells whose column has no list data are removed from
            // CellTypesCollection before any editor is built.
            ComboCollectCheck();
            // The editors given a CSS class all use the base class of the current auto-format, so
            // they match the grid's look.
            GridAutoFormatSettingBase autoFormatSetting = this.OwnAutoFormatImpl.GetCurrentAutoFormat();
            string cssClass = autoFormatSetting.BaseCssClass;
            // The panel and its children render hidden, and their z-index of 10000 places them
            // above content with a lower z-index once they are made visible.
            Panel editCellPanel = new Panel();
            editCellPanel.EnableViewState = false;
            editCellPanel.ID = this.ID + "_HiddenPanel";
            editCellPanel.Style.Add(HtmlTextWriterStyle.ZIndex, "10000");
            editCellPanel.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
            editCellPanel.Style.Add(HtmlTextWriterStyle.Height, "25px");

            #region ColumnEdit Image
            // Hidden image for column editing, served from an embedded resource through GetImage.
            HtmlImage img = new HtmlImage();
            img.ID = this.ID + "_ColumnEditImage";
            img.Alt = string.Empty;
            img.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
            img.Src = GetImage("coleditpop.gif"); 
            editCellPanel.Controls.Add(img);


            #endregion
            #region Hidden EditElements TextBox

            // The plain text editor is added unconditionally, whatever cell types the dictionary
            // holds.
            TextBox hiddenEETextBox = new TextBox();
            hiddenEETextBox.ID = this.ID + "_HiddenEETextBox";
            hiddenEETextBox.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
            hiddenEETextBox.Style.Add(HtmlTextWriterStyle.ZIndex, "10000");
            hiddenEETextBox.ToolTip = "TextBox";
            hiddenEETextBox.CssClass = cssClass;
            hiddenEETextBox.EnableViewState = false;
            editCellPanel.Controls.Add(hiddenEETextBox);

            #endregion

            #region Month Calendar
            // Each key adds its editor once, except ComboBox and MaskEdit, which add one control
            // per entry of their own collections; keys not named in the switch add nothing.
            foreach (KeyValuePair<string, List<string>> entry in cell)
            {
                switch (entry.Key)
                {
                    case "MonthCalendar":
                        DropDownCalendarControl hiddenEEMonthCalendar = new DropDownCalendarControl();
                        hiddenEEMonthCalendar.ID = this.ID + "_HiddenEEMonthCalendar";
                        hiddenEEMonthCalendar.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
                        hiddenEEMonthCalendar.Style.Add(HtmlTextWriterStyle.ZIndex, "10000");
                        hiddenEEMonthCalendar.ToolTip = "MonthCalendar";
                        hiddenEEMonthCalendar.Width = 70;
                        hiddenEEMonthCalendar.BorderWidth = 0;
                        hiddenEEMonthCalendar.CssClass = cssClass;
                        // Auto-format names containing "Office" drop the space after it for the
                        // calendar, e.g. "Office 2007 Blue" becomes "Office2007 Blue".
                        string layoutType = AutoFormat;
                        if (layoutType.IndexOf("Office") > -1)
                        {
                            layoutType = layoutType.Replace("Office ", "Office");
                        }
                        hiddenEEMonthCalendar.AutoFormat = layoutType;
                        // A grid with no auto-format ("None") makes the calendar fall back to the
                        // fixed "Office2007 Blue" format.
                        if (hiddenEEMonthCalendar.AutoFormat == "None")
                        {
                            hiddenEEMonthCalendar.AutoFormat = "Office2007 Blue";
                        }
                        hiddenEEMonthCalendar.Format = DateTimeFormatType.ShortDatePattern;
                        editCellPanel.Controls.Add(hiddenEEMonthCalendar);
                        break;
                    #endregion
                    #region ComboBox

                    case "ComboBox":
                        // The "DM" and "VM" entries are in this same collection; they hold field
                        // names only, so they are skipped and produce no drop-down.
                        foreach (KeyValuePair<object, object> ComboOBJEntry in ComboBoxCollection)
                        {
                            if (object.Equals(ComboOBJEntry.Key, "DM") || object.Equals(ComboOBJEntry.Key, "VM"))
                            {
                                continue;
                            }
                            // Each remaining entry gets its own drop-down whose ID includes the
                            // entry key, e.g. key "2" on a grid with ID "G" gives
                            // "G_2_HiddenEEComboBox".
                            DerivedDropDownList hiddenEEComboBox = new DerivedDropDownList();
                            hiddenEEComboBox.ID = this.ID + "_" + ComboOBJEntry.Key + "_HiddenEEComboBox";
                            hiddenEEComboBox.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
                            hiddenEEComboBox.Style.Add(HtmlTextWriterStyle.ZIndex, "10000");
                            hiddenEEComboBox.ToolTip = "ComboBox";
                            hiddenEEComboBox.EnableViewState = false;
                            hiddenEEComboBox.CssClass = cssClass;
                            // Entries with a null value still add a drop-down, but an empty one;
                            // only entries with list data are bound.
                            if (ComboOBJEntry.Value != null)
                            {

                                object ComboOBJ = ComboBoxCollection[ComboOBJEntry.Key];
                                // "DM" supplies DataTextField and "VM" DataValueField, and both
                                // are shared by every bound drop-down; they are read by key for
                                // each bound entry.
                                string dMpath = (ComboBoxCollection[(object)"DM"]).ToString();
                                string vMpath = (ComboBoxCollection[(object)"VM"]).ToString();
                                hiddenEEComboBox.DataSource = ComboOBJ;
                                hiddenEEComboBox.DataTextField = dMpath;
                                hiddenEEComboBox.DataValueField = vMpath;
                                hiddenEEComboBox.DataBind();
                            }
                            editCellPanel.Controls.Add(hiddenEEComboBox);
                        }
                        break;
                    #endregion
                    #region CheckBox

                    case "CheckBox":
                        CheckBox hiddenEECheckBox = new CheckBox();
                        hiddenEECheckBox.ID = this.ID + "_HiddenEECheckBox";
                        hiddenEECheckBox.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
                        hiddenEECheckBox.ToolTip = "CheckBox";
                        hiddenEECheckBox.EnableViewState = false;
                        editCellPanel.Controls.Add(hiddenEECheckBox);
                        break;

                    #endregion
                    #region NumericUpDown

                    case "NumericUpDown":
                        // ClientObjectId is built from ClientID rather than ID, so it carries the
                        // naming-container prefix of the rendered element.
                        NumericTextBox hiddenEENumericUpDown = new NumericTextBox();
                        hiddenEENumericUpDown.ID = this.ID + "_HiddenEENumericUpDown";
                        hiddenEENumericUpDown.ClientObjectId = "cobj" + this.ClientID + "_HiddenEENumericUpDown";
                        hiddenEENumericUpDown.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
                        hiddenEENumericUpDown.ToolTip = "NumericUpDown";
                        hiddenEENumericUpDown.CssClass = cssClass;
                        // Zero decimal digits limit the editor to whole numbers, and it starts at
                        // 0.
                        hiddenEENumericUpDown.DecimalDigits = 0;
                        hiddenEENumericUpDown.EnableViewState = false;
                        hiddenEENumericUpDown.Width = Unit.Pixel(45);
                        hiddenEENumericUpDown.Value = 0;
                        // Spin buttons are shown unless the ShowButtons setting of the record
                        // field cells is None.
                        hiddenEENumericUpDown.ShowButtons = !(GridShowButtons.None == (GridShowButtons)this.TableDescriptor.Appearance.AnyRecordFieldCell.ShowButtons);
                        editCellPanel.Controls.Add(hiddenEENumericUpDown);
                        break;

                    #endregion
                    #region Currency

                    case "Currency":
                        CurrencyTextBox hiddenEECurrency = new CurrencyTextBox();
                        hiddenEECurrency.ID = this.ID + "_HiddenEECurrency";
                        hiddenEECurrency.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
                        hiddenEECurrency.ToolTip = "Currency";
                        hiddenEECurrency.CssClass = cssClass;
                        hiddenEECurrency.Width = Unit.Pixel(60);
                        hiddenEECurrency.BorderWidth = Unit.Pixel(0);
                        hiddenEECurrency.EnableViewState = false;
                        // The currency editor follows the same ShowButtons rule as the numeric
                        // editor.
                        hiddenEECurrency.ShowButtons = !(GridShowButtons.None == (GridShowButtons)this.TableDescriptor.Appearance.AnyRecordFieldCell.ShowButtons);
                        editCellPanel.Controls.Add(hiddenEECurrency);
                        break;

                    #endregion
                    #region MaskEdit

                    case "MaskEdit":
                        // One masked editor per MaskCollection entry, each with that entry's mask
                        // and an ID built from its key, so columns with different masks get
                        // separate controls.
                        foreach (KeyValuePair<string, string> maskEntry in MaskCollection)
                        {
                            MaskedEditTextBox hiddenEEMaskEdit = new MaskedEditTextBox();
                            hiddenEEMaskEdit.ID = this.ID + "_" + maskEntry.Key + "_HiddenEEMaskEdit";
                            hiddenEEMaskEdit.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
                            hiddenEEMaskEdit.ToolTip = "MaskEdit";
                            hiddenEEMaskEdit.Mask = maskEntry.Value;
                            hiddenEEMaskEdit.CssClass = cssClass;
                            hiddenEEMaskEdit.BorderWidth = Unit.Pixel(0);
                            hiddenEEMaskEdit.Width = Unit.Pixel(70);
                            hiddenEEMaskEdit.EnableViewState = false;
                            editCellPanel.Controls.Add(hiddenEEMaskEdit);
                        }
                        break;
                    #endregion
                }
            }
            // The panel is added to this control's Controls only after all its children are in
            // place, so it renders as part of the grid.
            this.Controls.Add(editCellPanel);

        }

        /// <summary>
        /// checks column if it contains entry
        /// </summary>
        private void ComboCollectCheck()
        {
            // Only entries with a null value remove cells; entries with list data leave
            // CellTypesCollection as it is.
            foreach (KeyValuePair<object, object> entry in ComboBoxCollection)
            {
                if (entry.Value == null)
                {
                    if (CellTypesCollection.ContainsKey("ComboBox"))
                    {
                        List<string> comboCells = CellTypesCollection["ComboBox"];
                        for (int comboCellIndex = 0; comboCellIndex < comboCells.Count; comboCellIndex++)
                        {
                            // The column part is the segment after the first ':'; with a key of
                            // "2", cells "1:2", "4:2" and "5:3" leave only "5:3".
                            string[] rowAndColumn = comboCells[comboCellIndex].Split(':');
                            if (object.Equals(entry.Key, rowAndColumn[1]))
                            {
                                comboCells.Remove(comboCells[comboCellIndex]);
                                // Setting comboCellIndex to -1 restarts the scan from the start after each
                                // removal, because removing an item shifts the later indices.
                                comboCellIndex = -1;
                            }
                        }
                        // The list was changed in place, so this assignment stores the same
                        // instance back.
                        CellTypesCollection["ComboBox"] = comboCells;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the embedded image.
        /// </summary>
        /// <param name="resourceName">Name of the resource.</param>
        /// <returns></returns>
        private string GetImage(string resourceName)
        {
            // Builds a WebResource URL for an image embedded in this assembly under the
            // Resources.Images name prefix, e.g. "coleditpop.gif" becomes the last part of the
            // resource name.
            return this.Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl), "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Images." + resourceName);
        }
        #endregion
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether the grid fits its columns automatically.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(true)]
        public bool AutoFit
        {
            get
            {
                // The DefaultValue attribute only informs designers and serialization; the
                // starting value is whatever _autoFit holds.
                return _autoFit;
            }
            set
            {
                _autoFit = value;
            }
        }

        /// <summary>
        /// Gets or sets the search string displayed in search textbox.
        /// </summary>
        private string SearchTextBoxValue
        {
            get
            {
                // Kept in view state so the search text survives postbacks; a missing entry reads
                // as an empty string, never null.
                string sSearchTextBoxValue = this.ViewState["SearchTextBoxValue"] as string;
                if (sSearchTextBoxValue != null)
                    return sSearchTextBoxValue;

                return string.Empty;
            }
            set
            {
                // Empty values remove the key instead of storing it, so a cleared value and one
                // never set read the same and take no view-state space.
                if (Utilities.IsStringEmpty(value))
                {
                    this.ViewState.Remove("SearchTextBoxValue");
                }
                else
                {
                    this.ViewState["SearchTextBoxValue"] = value;
                }
            }
        }

        #region Properties

        /// <summary>
        /// Specifies whether the grid columns can be resized on client side or not.
        /// </summary>
        [DefaultValue(true)]
        [Description("Enables/disables client-side column resizing")]
        public bool ClientSideColumnResizing
        {
            get
            {
                // A missing view-state entry means true, the same as the DefaultValue attribute;
                // once set, the value is kept in view state across postbacks.
                if (this.ViewState["ClientSideColumnResizing"] == null)
                    return true;
                return (bool)this.ViewState["ClientSideColumnResizing"];
            }
            set
            {
                this.ViewState["ClientSideColumnResizing"] = value;
            }
        }
        #endregion

        /// <summary>
        /// Specifies the client side function to call, on right-clicking the cell.
        /// </summary>
        [Category("Behavior")]
		[Description("Specifies the client side function to call, on right-clicking the cell.")]
		[Browsable(true)]
		[DefaultValue("")]
		[Bindable(true)]
        public string ClientSideOnContextMenu
        {
            get
            {
                // Unlike ClientSideColumnResizing, this reads and writes a field rather than
                // ViewState.
                return this.m_sClientSideOnContextMenu;
            }
            set{this.m_sClientSideOnContextMenu = value;}
        }


		#region 1122 Client events

		/// <summary>
		/// Specifies the client side function to call, when record selection is changed.
		/// </summary>
		[Bindable(true)]
		[Category("Behavior")]
		[Description("Specifies the client side function to call, when record selection is changed.")]
		[Browsable(true)]
		[DefaultValue("")]
		public string ClientSideOnSelectionChanged
		{
			get
			{
				return this.m_sClientSideOnSelectionChanged;
			}
			set
			{
				// The inequality check makes assigning the current value a no-op.
				if(this.m_sClientSideOnSelectionChanged != value)
				{
					this.m_sClientSideOnSelectionChanged = value;
				}
			}
		}

		/// <summary>
		/// Specifies the client side function to call, when load is complete.
		/// </summary>
		[Bindable(true)]
		[Category("Behavior")]
		[Description("Specifies the client side function to call, when grid load is completed.")]
		[Browsable(true)]
		[DefaultValue("")]
		public string ClientSideOnLoadComplete { 
			get
			{
				return this.m_sClientSideOnLoadComplete;
			}
			set
			{
				// Only a changed value is written; the stored string is the handler name given by
				// the page.
				if(this.m_sClientSideOnLoadComplete != value)
				{
					this.m_sClientSideOnLoadComplete = value;
				}
			}
		}

		/// <summary>
		/// Specifies the client side function to call, when record is clicked.
		/// </summary>
		[Bindable(true)]
		[Category("Behavior")]
		[Description("Specifies the client side function to call, when record is clicked.")]
		[Browsable(true)]
		[DefaultValue("")]
		public string ClientSideOnRecordClick
		{
			get{return m_sClientSideOnRecordClick;}
			set
			{
				// Same guarded assignment as the other client handlers; an equal value leaves the
				// field untouched.
				if(m_sClientSideOnRecordClick != value)
				{
					m_sClientSideOnRecordClick = value;
				}
			}
		}

		/// <summary>
		/// Specifies the client side function to call, when record is double clicked.
		/// </summary>
		[Bindable(true)]
		[Category("Behavior")]
		[Description("Specifies the client side function to call, when record is double clicked.")]
		[Browsable(true)]
		[DefaultValue("")]
		public string ClientSideOnRowDoubleClick
		{
			get{return m_sClientSideOnRowDoubleClick;}
			// Assigns without the equality check the nearby handlers use; the stored result is the
			// same either way.
			set{m_sClientSideOnRowDoubleClick = value;}
		}

		/// <summary>
		/// Gets or sets the client object id. Empty values are ignored.
		/// </summary>
		public string ClientObjectID
		{
			get{return m_sClientObjectID;}
			set
			{
				// An empty string leaves the current id unchanged, so this setter cannot clear the
				// id.
				if(value.Length != 0)
				{
					m_sClientObjectID = value;
				}
			}
		}

		/// <summary>
		/// Specifies the client side function to call, when record is hovered.
		/// </summary>
		[Bindable(true)]
		[Category("Behavior")]
		[Description("Specifies the client side function to call, when record is hovered.")]
		[Browsable(true)]
		[DefaultValue("")]
		public string ClientSideOnRowMouseOver
		{
			get	{return _sClientSideOnRowMouseOver;}
			set
			{
				// Writes the handler name only when it differs from the stored one.
				if(_sClientSideOnRowMouseOver != value)
				{
					_sClientSideOnRowMouseOver = value;
				}
			}
		}

		/// <summary>
		/// Specifies the client side function to call, when record is hovered out.
		/// </summary>
		[Bindable(true)]
		[Category("Behavior")]
		[Description("Specifies the client side function to call, when record is hovered out.")]
		[Browsable(true)]
		[DefaultValue("")]
		public string ClientSideOnRowMouseOut
		{
			get{return _sClientSideOnRowMouseOut;}
			set
			{
				// Guarded assignment; setting the same name again changes nothing.
				if(_sClientSideOnRowMouseOut != value)
				{
					_sClientSideOnRowMouseOut = value;
				}
			}
		}

		/// <summary>
		/// Specifies the client side function to call, when rows are dragged/moved.
		/// </summary>
		[Bindable(true)]
		[Category("Behavior")]
		[Description("Specifies the client side function to call, when rows are dragged.")]
		[Browsable(true)]
		[DefaultValue("")]
		public string ClientSideOnBeginDragRows
		{
			get{return _sClientSideOnBeginDragRows;}
			set
			{
				// Stores the handler name only on change, like the other row handlers.
				if(_sClientSideOnBeginDragRows != value)
				{
					_sClientSideOnBeginDragRows = value;
				}
			}
		}

		/// <summary>
		/// Specifies the client side function to call, when rows are dropped/moved into another position.
		/// </summary>
		[Bindable(true)]
		[Category("Behavior")]
		[Description("Specifies the client side function to call, when rows are dropped.")]
		[Browsable(true)]
		[DefaultValue("")]
		public string ClientSideOnRowsDropping
		{
			get{return _sClientSideRowsDropping;}
			// Assigns directly, so any value, including null or empty, replaces the stored handler
			// name.
			set{_sClientSideRowsDropping = value;}
		}

		#endregion
    }
}
