// Written from its callers: members of GridGroupingControl that its other files use but no file holds —
// the delegate fields behind its events, the handlers InitEngine hooks up, and the methods that keep the
// engine, the current record, expanded groups, options and the bound data across requests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Web.UI;
using Syncfusion.Grouping;
using Syncfusion.Styles;
using Syncfusion.Web.UI.WebControls.Shared.Common;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public partial class GridGroupingControl
    {
        // Delegate fields of the events whose accessors add and remove handlers directly.
        private OnSearchTextEventHandler searchDataSourceEvent;
        private CreateEngineEventHandler createEngine;
        private FieldValueEventHandler queryValue;
        private FieldValueEventHandler saveValue;
        private GroupEventHandler groupAdded;
        private GroupEventHandler groupRemoving;
        private TableEventHandler currentRecordManagerReset;
        private GroupEventHandler groupCollapsing;
        private DisplayElementChangedEventHandler displayElementChanged;
        private TableListChangedEventHandler sourceListListChangedCompleted;
        private EventHandler<RecordDoubleClickEventArgs> recordDoubleClicked;
        private SelectedRecordsChangedEventHandler selectedRecordsChanged;
        private RecordChangedEventHandler sourceListRecordChanging;
        private RecordEventHandler recordExpanding;
        private RecordChangedEventHandler sourceListRecordChanged;
        private GroupEventHandler groupExpandedHandler;
        private TableEventHandler tableSourceListChanged;
        private DisplayElementChangingEventHandler displayElementChangingHandler;
        private TableEventHandler categorizedRecordsHandler;
        private EventHandler<SerializationEventArgs> onDataSourceSerializationHandler;
        private CurrentRecordContextChangeEventHandler currentRecordContextChangeHandler;
        private RecordEventHandler recordCollapsedHandler;
        private RecordValueChangedEventHandler recordValueChangedHandler;
        private RecordEventHandler recordDeletedHandler;
        private TableEventHandler invalidatingSummariesHandler;
        private RecordValueChangingEventHandler recordValueChangingHandler;
        private TableEventHandler categorizingRecordsHandler;
        private GroupEventHandler sortingItemsInGroupHandler;
        private RecordEventHandler recordCollapsingHandler;
        private ExceptionRaisedEventHandler exceptionRaisedHandler;
        private RecordEventHandler recordExpandedHandler;
        private GroupEventHandler groupCollapsed;
        private SelectedRecordsChangedEventHandler selectedRecordsChanging;
        private TableListChangedEventHandler sourceListListChanged;
        private TableEventHandler invalidatingCounters;
        private RecordEventHandler recordDeleting;
        private GroupEventHandler sortedItemsInGroup;
        private GroupEventHandler groupExpanding;
        private GroupEventHandler groupSummaryInvalidated;
        /// <summary>
        /// Delegates for the data source control's row update, delete and add events, before and
        /// after each change.
        /// </summary>
        private GridDataSourceControlRowUpdateEventHandler dataSourceControlRowUpdating;
        private GridDataSourceControlRowUpdatedEventHandler dataSourceControlRowUpdated;
        private GridDataSourceControlRowDeleteEventHandler dataSourceControlRowDeleting;
        private GridDataSourceControlRowDeletedEventHandler dataSourceControlRowDeleted;
        private GridDataSourceControlRowAddingEventHandler dataSourceControlRowAdding;
        private GridDataSourceControlRowAddedEventHandler dataSourceControlRowAdded;
        private GridTableQueryCoveredRangeEventHandler queryCoveredRange;
        private GroupDropAreaHandler onRenderGroupDropArea;
        private GridTableCellStyleInfoEventHandler queryCellStyleInfo;
        private Syncfusion.Windows.Forms.Grid.GridCellTextEventHandler queryCellText;
        private Syncfusion.Windows.Forms.Grid.GridCellTextEventHandler saveCellText;
        private Syncfusion.Windows.Forms.Grid.GridCellTextEventHandler queryCellFormattedText;
        private Syncfusion.Windows.Forms.Grid.GridCellTextEventHandler saveCellFormattedText;
        private Syncfusion.Windows.Forms.Grid.GridCellTextEventHandler parseCommonFormats;
        private BeforeRenderEventHandler beforeRender;
        private RecreateControlsEventHandler preRecreateControls;
        private RecreateControlsEventHandler postRecreateControls;
        private GridQueryFilterBarChoicesEventHandler queryFilterBarChoices;

        /// <summary>The table options the designer resets to their defaults.</summary>
        internal TableOptionsDefaults GridTableOptionsStyleInfo => new TableOptionsDefaults(this);

        /// <summary>
        /// Wraps the grid so the designer can reset its table options and read their defaults. A
        /// new wrapper is made each time the property is read.
        /// </summary>
        internal sealed class TableOptionsDefaults
        {
            private readonly GridGroupingControl grid;

            internal TableOptionsDefaults(GridGroupingControl grid) { this.grid = grid; }

            /// <summary>Clears every table option set on the grid.</summary>
            public void Reset() => grid.TableOptions.Reset();

            /// <summary>
            /// The static default options object, not the grid's own options.
            /// </summary>
            public global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableOptionsStyleInfo Default
                => global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableOptionsStyleInfo.Default;
        }

        /// <summary>
        /// When the engine field is null, this reads the Engine property only for what its getter
        /// does; the local variable is not used.
        /// </summary>
        private void EnsureEngineInit()
        {
            if (engine == null)
            {
                GridEngine e = Engine;
            }
        }

        /// <summary>
        /// Forwards the engine's cell style event to the control's own handler.
        /// </summary>
        private void engine_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e) => OnQueryCellStyleInfo(e);

        /// <summary>
        /// These handlers all only set IsPropertiesChanged; nothing here clears it.
        /// </summary>
        private void TableDescriptor_PropertyChanged(object sender, DescriptorPropertyChangedEventArgs e) => IsPropertiesChanged = true;
        private void TableDescriptor_ItemPropertiesChanged(object sender, EventArgs e) => IsPropertiesChanged = true;
        private void TableOptions_Changed(object sender, StyleChangedEventArgs e) => IsPropertiesChanged = true;
        private void Appearance_Changed(object sender, GridTableCellStyleInfoChangedEventArgs e) => IsPropertiesChanged = true;
        private void ChildGroupOptions_Changed(object sender, StyleChangedEventArgs e) => IsPropertiesChanged = true;
        private void NestedTableGroupOptions_Changed(object sender, StyleChangedEventArgs e) => IsPropertiesChanged = true;
        private void TopLevelGroupOptions_Changed(object sender, StyleChangedEventArgs e) => IsPropertiesChanged = true;

        /// <summary>
        /// Looks up the handler stored under EventEditingChanged in the Events list; with none
        /// stored, nothing is called.
        /// </summary>
        protected virtual void OnEditingChanged(EditingChangedEventArgs e)
            => ((EditingChangedEventHandler)Events[EventEditingChanged])?.Invoke(this, e);

        /// <summary>Tells the designer that serialized properties changed.</summary>
        private void NotifyDesignerOfChanges()
        {
            // Outside a designer Site is null, so no change is reported.
            var changes = Site?.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            changes?.OnComponentChanged(this, null, null, null);
        }

        /// <summary>Without a data source only the auto-format style sheet is registered.</summary>
        private void RegisterStyles()
        {
            // Nothing is registered when auto format is off.
            if (!UseAutoFormat)
                return;
            var resources = new GroupingGridWebResourceManager(this);
            // The auto-format style sheet link is registered at startup scope with the control's
            // CSS class, then written out by the flush.
            resources.RegisterClientCSSResource(OwnAutoFormatImpl.GetAutoFormatCSSLink(AutoFormat), EResourceScope.Startup, CssClass);
            resources.FlushRegistrationData();
        }

        /// <summary>Drops a current element that the table no longer shows (after a filter or reload).</summary>
        private void EnsureCurrentElement()
        {
            // Clears the current element when its record is not among the filtered records.
            Element current = Table.CurrentElement;
            if (current != null && !Table.FilteredRecords.Contains(current.GetRecord()))
                Table.CurrentElement = null;
        }

        /// <summary>Expands the groups around the current record when it must stay visible.</summary>
        private void EnsureCurrentElementVisible()
        {
            // When the flag is off, collapsed groups stay collapsed.
            if (!ensureCurrentRecordVisible)
                return;
            // Walks from the current record's parent group up to the top, expanding each collapsed
            // group on the way. When there is no current record the loop does not run.
            for (Group g = Table.CurrentRecord?.ParentGroup; g != null; g = g.ParentGroup)
                if (!g.IsExpanded)
                    g.IsExpanded = true;
        }

        private void ClearAllSelectedRecords()
        {
            // Clears the selection in this table and in each related table; related entries that
            // are not tables are skipped.
            Table.SelectedRecords.Clear();
            foreach (DictionaryEntry related in Table.RelatedTables)
                (related.Value as Syncfusion.Grouping.Table)?.SelectedRecords.Clear();
        }

        /// <summary>The groups that are expanded, by their group keys.</summary>
        private object GetExpandedState()
        {
            // Visits every group depth first with a stack, including groups inside collapsed ones.
            // The top-level ChildTable is not recorded.
            var expanded = new ArrayList();
            var stack = new Stack<Group>();
            stack.Push(Table.TopLevelGroup);
            while (stack.Count > 0)
            {
                Group g = stack.Pop();
                if (!(g is ChildTable) && g.IsExpanded)
                    expanded.Add(Utils.InternalGetGroupId(g));
                foreach (Group sub in g.Groups)
                    stack.Push(sub);
            }
            return expanded;
        }

        /// <summary>Expands exactly the groups a GetExpandedState result names.</summary>
        private void SetExpandedState(object state)
        {
            // Anything other than an ArrayList, including null, leaves all groups as they are.
            var expanded = state as ArrayList;
            if (expanded == null)
                return;
            var stack = new Stack<Group>();
            stack.Push(Table.TopLevelGroup);
            while (stack.Count > 0)
            {
                Group g = stack.Pop();
                // Groups missing from the list are collapsed, so afterwards exactly the listed
                // groups are expanded; the ChildTable is left alone.
                if (!(g is ChildTable))
                    g.IsExpanded = expanded.Contains(Utils.InternalGetGroupId(g));
                foreach (Group sub in g.Groups)
                    stack.Push(sub);
            }
        }

        /// <summary>Expanded groups and the current record's source index.</summary>
        private object SaveRowStates()
            => new Pair(GetExpandedState(), Table.CurrentRecord != null ? (object)Table.CurrentRecord.GetSourceIndex() : null);

        /// <summary>
        /// Restores expanded groups at once, but only stores the current record's index;
        /// LoadCurrentRow applies it later.
        /// </summary>
        private void LoadRowStates(object state)
        {
            if (state is Pair p)
            {
                SetExpandedState(p.First);
                // A boxed int becomes its int? value, and a null second part gives null.
                savedCurrentRecordIndex = p.Second as int?;
            }
        }

        /// <summary>
        /// Set by LoadRowStates and read by LoadCurrentRow, so LoadRowStates must run first for the
        /// current record to come back.
        /// </summary>
        private int? savedCurrentRecordIndex;

        /// <summary>Makes the record saved with the row states current again.</summary>
        private void LoadCurrentRow()
        {
            // Nothing was saved, so the current element stays as it is.
            if (savedCurrentRecordIndex == null)
                return;
            // Linear scan over all records. The first record whose source index matches becomes
            // current; if none matches, the current element is not changed.
            foreach (Record r in Table.Records)
                if (r.GetSourceIndex() == savedCurrentRecordIndex.Value)
                {
                    Table.CurrentElement = r;
                    break;
                }
        }

        /// <summary>Excel-like edits are posted with each client event and applied there; there is no further state to load.</summary>
        private void LoadExcelEditState()
        {
        }

        /// <summary>
        /// The order matches OptionStyle's indexes 0 to 3; here only the array's length is used.
        /// </summary>
        private static readonly string[] OptionStyles = { "TableOptions", "TopLevelGroupOptions", "ChildGroupOptions", "NestedTableGroupOptions" };

        /// <summary>
        /// Any index of 3 or more returns NestedTableGroupOptions.
        /// </summary>
        private StyleInfoBase OptionStyle(int i)
            => i == 0 ? (StyleInfoBase)TableOptions : i == 1 ? TopLevelGroupOptions : i == 2 ? ChildGroupOptions : NestedTableGroupOptions;

        /// <summary>The values set on the table and group options (simple values only), by option style.</summary>
        private object SaveAllOptionsState()
        {
            // Position i in the array holds the values of OptionStyle(i).
            var state = new Hashtable[OptionStyles.Length];
            for (int i = 0; i < state.Length; i++)
            {
                StyleInfoBase style = OptionStyle(i);
                var values = new Hashtable();
                foreach (StyleInfoProperty p in style.Store.ModifiedProperties)
                {
                    object v = style.Store.GetValue(p);
                    // Keeps only null, strings, primitives, enums and colors. For example, a bool
                    // or int option is kept, while an object-valued one is dropped.
                    if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is System.Drawing.Color)
                        values[p.PropertyName] = v;
                }
                state[i] = values;
            }
            return state;
        }

        private void LoadAllOptionsState(object state)
        {
            // State of any other shape leaves the options unchanged.
            if (!(state is Hashtable[] styles))
                return;
            // Bounded by both lengths, so a shorter or longer saved array cannot index past the
            // styles.
            for (int i = 0; i < styles.Length && i < OptionStyles.Length; i++)
            {
                StyleInfoBase style = OptionStyle(i);
                foreach (DictionaryEntry kv in styles[i])
                {
                    // Values whose property name is not found in the style's store are skipped.
                    StyleInfoProperty p = style.Store.FindProperty((string)kv.Key);
                    if (p != null)
                        style.SetValue(p, kv.Value);
                }
            }
        }

        /// <summary>
        /// The UniqueID prefix keeps the entries of several grids apart in one session; for a
        /// control with UniqueID "Grid1", "DataSource" becomes "Grid1_DataSource".
        /// </summary>
        private string CacheKey(string part) => UniqueID + "_" + part;

        /// <summary>Keeps the bound data where the caching mode says: in the session, or in view state.</summary>
        private void SaveDataSource()
        {
            // In any other caching mode the data is not kept.
            switch (DataSourceCachingMode)
            {
                case Common.DataSourceCachingMode.Session:
                    // Without a session the data is not stored.
                    if (Page?.Session != null)
                        Page.Session[CacheKey("DataSource")] = DataSource;
                    break;
                case Common.DataSourceCachingMode.ViewState:
                    // Only serializable data sources are put in view state, since view state
                    // serializes what it stores.
                    if (DataSource != null && DataSource.GetType().IsSerializable)
                        ViewState["CachedDataSource"] = DataSource;
                    break;
            }
        }

        private void LoadDataSource()
        {
            // A data source that is already set wins over the cached one.
            if (DataSource != null)
                return;
            object cached = null;
            switch (DataSourceCachingMode)
            {
                case Common.DataSourceCachingMode.Session:
                    cached = Page?.Session?[CacheKey("DataSource")];
                    break;
                case Common.DataSourceCachingMode.ViewState:
                    cached = ViewState["CachedDataSource"];
                    break;
            }
            // When nothing was cached, DataSource stays null.
            if (cached != null)
                DataSource = cached;
        }

        /// <summary>Keeps the engine's named source lists in the session when the data is cached there.</summary>
        private void SaveSourceListSet()
        {
            // Source lists are kept only in session caching mode, and only when a session exists.
            if (DataSourceCachingMode != Common.DataSourceCachingMode.Session || Page?.Session == null)
                return;
            var lists = new Hashtable();
            // Stores each source list under its name.
            foreach (SourceListSetEntry entry in Engine.SourceListSet)
                lists[entry.Name] = entry.List;
            Page.Session[CacheKey("SourceListSet")] = lists;
        }

        private void LoadSourceListSet()
        {
            if (DataSourceCachingMode != Common.DataSourceCachingMode.Session || !(Page?.Session?[CacheKey("SourceListSet")] is Hashtable lists))
                return;
            foreach (DictionaryEntry kv in lists)
                if (!Engine.SourceListSet.Contains((string)kv.Key))
                    Engine.SourceListSet.Add((string)kv.Key, (IList)kv.Value);
        }
    }
}
