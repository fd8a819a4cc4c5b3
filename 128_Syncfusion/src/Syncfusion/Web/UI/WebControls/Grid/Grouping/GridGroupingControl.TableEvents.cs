/*
 * Declares the grid's table-level events, each backed by its own delegate field that subscribers
 * join and leave through lock-free compare-and-swap loops. Callers reach the control through the
 * explicit ITableEventsTarget methods. Most of them first pass the event to the chained
 * tableEventsTarget when one is set, then call the matching protected virtual raiser, which
 * invokes this control's own subscribers. A few paths do more: record-context changes can be
 * cancelled by the recordUpdateUnsuccessful flag, record deletion reloads the table, and raised
 * exceptions are appended to WarningMessage. A private helper builds the arguments for the
 * data-source serialization event, decoding a JSON pair when asked.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    #region Using NameSpaces

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Security;
    using System.Security.Permissions;
    using Syncfusion.Grid.Grouping;
    using Syncfusion.GridHelperClasses;
    using System.Threading;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Syncfusion.Grouping;
    using Syncfusion.GridHelperClasses.WebGroupingControl;
    using Syncfusion.Web.UI.ControlsHelper.WebGroupingControl;
    using Syncfusion.Web.UI.WebControls.Shared.Common;
    using Syncfusion.Web.UI.WebControls.Shared.WebControlsDesign;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;
    using Syncfusion.Grouping.Helper;
    using Syncfusion.Groups;
    using System.Configuration;
    using Syncfusion.Query.Syntax;
    using Syncfusion.Collections.Generic;
    using System.Web.Script.Serialization;
    using System.Web.Security.AntiXss;
    #endregion

    /// <summary>
    /// Represents the grouping web server control.
    /// </summary>
    public partial class GridGroupingControl : DataBoundControl, IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, ITableEventsTarget, IScriptProviderService, IScriptControl
    {
        #region Events
        /// <summary>
        /// Occurs after a group was expanded.
        /// </summary>
        [Description("Occurs after a group was expanded.")]
        [Category("Table")]
        public event GroupEventHandler GroupExpanded
        {
            // Adds a handler without taking a lock. The accessor reads the current delegate,
            // builds a new combined delegate, and stores it only if the field still holds the
            // value it read. If another thread replaced the field in the meantime, CompareExchange
            // returns that newer value and the loop retries with it. Delegates are immutable, so
            // Combine returns a new instance and any list a concurrent raiser is invoking stays
            // intact.
            add
            {
                GroupEventHandler expected;
                // This snapshot becomes the expected value for the first exchange attempt; later
                // attempts use whatever CompareExchange returned.
                GroupEventHandler groupExpanded = this.groupExpandedHandler;
                do
                {
                    expected = groupExpanded;
                    // When expected is null, Combine returns value itself, so the first subscriber
                    // becomes the whole invocation list.
                    GroupEventHandler updated = (GroupEventHandler)Delegate.Combine(expected, value);
                    // CompareExchange returns the field's prior content, which equals expected
                    // only when the store actually happened; that equality ends the loop.
                    groupExpanded = Interlocked.CompareExchange<GroupEventHandler>(ref this.groupExpandedHandler, updated, expected);
                }
                while (groupExpanded != expected);
            }
            // Removal mirrors the add loop. Delegate.Remove takes out the last occurrence of value
            // and returns null once the list is empty, which makes the raiser's null check skip
            // invocation. Removing a handler that was never added leaves the list as it was, and
            // the exchange still succeeds on the first pass.
            remove
            {
                GroupEventHandler expected;
                GroupEventHandler groupExpanded = this.groupExpandedHandler;
                do
                {
                    expected = groupExpanded;
                    GroupEventHandler updated = (GroupEventHandler)Delegate.Remove(expected, value);
                    groupExpanded = Interlocked.CompareExchange<GroupEventHandler>(ref this.groupExpandedHandler, updated, expected);
                }
                while (groupExpanded != expected);
            }
        }

        /// <summary>
        /// Raises the OnGroupExpanded event.
        /// </summary>
        /// <param name="e">A <see cref="GroupEventArgs"/> that contain the event data.</param>
        protected virtual void OnGroupExpanded(GroupEventArgs e)
        {
            // With no subscribers the field is null and nothing is invoked. An override that does
            // not call this base method stops the control's own GroupExpanded handlers from
            // running, although the chained target has already been notified by then.
            if (this.groupExpandedHandler != null)
            {
                this.groupExpandedHandler(this, e);
            }
        }

        /// <summary>
        /// Interface entry point. The chained target, when set, sees the event first, and then this
        /// control's subscribers see it. Both receive the same argument object, so handlers
        /// attached here observe any changes the chained target made to it.
        /// </summary>
        void ITableEventsTarget.OnGroupExpanded(GroupEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnGroupExpanded(e);

            this.OnGroupExpanded(e);
        }

        /// <summary>
        /// Occurs after the datasource was replaced.
        /// </summary>
        [Description("Occurs after the datasource was replaced.")]
        [Category("Table")]
        public event TableEventHandler TableSourceListChanged
        {
            // Same compare-and-swap add loop as GroupExpanded, applied to the
            // tableSourceListChanged field; concurrent adds cannot lose each other's handlers.
            add
            {
                TableEventHandler expected;
                TableEventHandler sourceListChanged = this.tableSourceListChanged;
                do
                {
                    expected = sourceListChanged;
                    TableEventHandler updated = (TableEventHandler)Delegate.Combine(expected, value);
                    sourceListChanged = Interlocked.CompareExchange<TableEventHandler>(ref this.tableSourceListChanged, updated, expected);
                }
                while (sourceListChanged != expected);
            }
            // Same retrying removal as GroupExpanded; when the last handler is removed the field
            // becomes null.
            remove
            {
                TableEventHandler expected;
                TableEventHandler sourceListChanged = this.tableSourceListChanged;
                do
                {
                    expected = sourceListChanged;
                    TableEventHandler updated = (TableEventHandler)Delegate.Remove(expected, value);
                    sourceListChanged = Interlocked.CompareExchange<TableEventHandler>(ref this.tableSourceListChanged, updated, expected);
                }
                while (sourceListChanged != expected);
            }
        }

        /// <summary>
        /// Raises the OnTableSourceListChanged event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.TableEventArgs"/> that contain the event data.</param>
        protected virtual void OnTableSourceListChanged(TableEventArgs e)
        {
            // Invocation runs the handlers in the order they were added, passing this control as
            // the sender.
            if (this.tableSourceListChanged != null)
            {
                this.tableSourceListChanged(this, e);
            }
        }

        /// <summary>
        /// The chained target is notified before this control's TableSourceListChanged subscribers,
        /// keeping the same order as the other forwarded events.
        /// </summary>
        void ITableEventsTarget.OnTableSourceListChanged(TableEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnTableSourceListChanged(e);

            this.OnTableSourceListChanged(e);
        }

        /// <summary>
        /// Occurs when a record or field is attached to a display element.
        /// </summary>
        [Browsable(false)]
        public event DisplayElementChangingEventHandler DisplayElementChanging
        {
            // Compare-and-swap add for DisplayElementChanging. The loop exits only once the field
            // held exactly the delegate that Combine was built from.
            add
            {
                DisplayElementChangingEventHandler expected;
                DisplayElementChangingEventHandler displayElementChanging = this.displayElementChangingHandler;
                do
                {
                    expected = displayElementChanging;
                    DisplayElementChangingEventHandler updated = (DisplayElementChangingEventHandler)Delegate.Combine(expected, value);
                    displayElementChanging = Interlocked.CompareExchange<DisplayElementChangingEventHandler>(ref this.displayElementChangingHandler, updated, expected);
                }
                while (displayElementChanging != expected);
            }
            // Compare-and-swap removal for DisplayElementChanging; a stale snapshot causes another
            // pass with the fresh value.
            remove
            {
                DisplayElementChangingEventHandler expected;
                DisplayElementChangingEventHandler displayElementChanging = this.displayElementChangingHandler;
                do
                {
                    expected = displayElementChanging;
                    DisplayElementChangingEventHandler updated = (DisplayElementChangingEventHandler)Delegate.Remove(expected, value);
                    displayElementChanging = Interlocked.CompareExchange<DisplayElementChangingEventHandler>(ref this.displayElementChangingHandler, updated, expected);
                }
                while (displayElementChanging != expected);
            }
        }

        /// <summary>
        /// Raises the OnDisplayElementChanging event.
        /// </summary>
        /// <param name="e">A <see cref="DisplayElementChangingEventArgs"/> that contain the event data.</param>
        protected virtual void OnDisplayElementChanging(DisplayElementChangingEventArgs e)
        {
            // No subscribers means a null field and no call.
            if (this.displayElementChangingHandler != null)
            {
                this.displayElementChangingHandler(this, e);
            }
        }

        /// <summary>
        /// Forwards to the chained target first, then raises DisplayElementChanging on this control
        /// with the same argument object.
        /// </summary>
        void ITableEventsTarget.OnDisplayElementChanging(DisplayElementChangingEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnDisplayElementChanging(e);

            this.OnDisplayElementChanging(e);
        }

        /// <summary>
        /// Occurs after records are categorized after a table was marked dirty.
        /// </summary>
        /// <seealso cref="Syncfusion.Grouping.GridTable">GridTable</seealso>
        [Description("Occurs after records are categorized after a table was marked dirty.")]
        [Category("Table")]
        public event TableEventHandler CategorizedRecords
        {
            // Compare-and-swap add for CategorizedRecords, the post-categorization counterpart of
            // CategorizingRecords further down.
            add
            {
                TableEventHandler expected;
                TableEventHandler categorizedRecords = this.categorizedRecordsHandler;
                do
                {
                    expected = categorizedRecords;
                    TableEventHandler updated = (TableEventHandler)Delegate.Combine(expected, value);
                    categorizedRecords = Interlocked.CompareExchange<TableEventHandler>(ref this.categorizedRecordsHandler, updated, expected);
                }
                while (categorizedRecords != expected);
            }
            // Compare-and-swap removal for CategorizedRecords.
            remove
            {
                TableEventHandler expected;
                TableEventHandler categorizedRecords = this.categorizedRecordsHandler;
                do
                {
                    expected = categorizedRecords;
                    TableEventHandler updated = (TableEventHandler)Delegate.Remove(expected, value);
                    categorizedRecords = Interlocked.CompareExchange<TableEventHandler>(ref this.categorizedRecordsHandler, updated, expected);
                }
                while (categorizedRecords != expected);
            }
        }

        /// <summary>
        /// Raises the OnCategorizedRecords event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.TableEventArgs"/> that contain the event data.</param>
        protected virtual void OnCategorizedRecords(TableEventArgs e)
        {
            // Raised only when at least one handler is attached.
            if (this.categorizedRecordsHandler != null)
            {
                this.categorizedRecordsHandler(this, e);
            }
        }

        /// <summary>
        /// Chained target first, then this control's CategorizedRecords subscribers.
        /// </summary>
        void ITableEventsTarget.OnCategorizedRecords(TableEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnCategorizedRecords(e);

            this.OnCategorizedRecords(e);
        }

        /// <summary>
        /// Occurs when a record object is serialized.
        /// </summary>
        public event EventHandler<SerializationEventArgs> OnDataSourceSerialization
        {
            // Compare-and-swap add for the serialization event. Unlike the table events, this
            // event is raised only through RaiseDataSourceSerializationEvent, not through an
            // ITableEventsTarget method.
            add
            {
                EventHandler<SerializationEventArgs> expected;
                EventHandler<SerializationEventArgs> onDataSourceSerialization = this.onDataSourceSerializationHandler;
                do
                {
                    expected = onDataSourceSerialization;
                    EventHandler<SerializationEventArgs> updated = (EventHandler<SerializationEventArgs>)Delegate.Combine(expected, value);
                    onDataSourceSerialization = Interlocked.CompareExchange<EventHandler<SerializationEventArgs>>(ref this.onDataSourceSerializationHandler, updated, expected);
                }
                while (onDataSourceSerialization != expected);
            }
            // Compare-and-swap removal for the serialization event.
            remove
            {
                EventHandler<SerializationEventArgs> expected;
                EventHandler<SerializationEventArgs> onDataSourceSerialization = this.onDataSourceSerializationHandler;
                do
                {
                    expected = onDataSourceSerialization;
                    EventHandler<SerializationEventArgs> updated = (EventHandler<SerializationEventArgs>)Delegate.Remove(expected, value);
                    onDataSourceSerialization = Interlocked.CompareExchange<EventHandler<SerializationEventArgs>>(ref this.onDataSourceSerializationHandler, updated, expected);
                }
                while (onDataSourceSerialization != expected);

            }
        }

        /// <summary>
        /// Builds the arguments for OnDataSourceSerialization and runs its subscribers. When nobody
        /// is subscribed, it fills nothing and returns a new argument object with default property
        /// values, so callers get back an unconverted result. The decode flag picks where the type
        /// name and serialized text come from. The nullness of dataSource picks the conversion
        /// direction.
        /// </summary>
        private SerializationEventArgs RaiseDataSourceSerializationEvent(object dataSource, string value, bool decode)
        {
            // A new argument object is created on every call, so no state carries over between
            // serializations.
            SerializationEventArgs e = new SerializationEventArgs();
            if (this.onDataSourceSerializationHandler != null)
            {
                // With decode set, value is read as a JSON-serialized Pair whose First supplies
                // the type name and whose Second supplies the serialized payload; both are
                // converted with ToString.
                if (decode)
                {
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    // Raises the serializer's length limit well above its default, so long
                    // payloads deserialize rather than failing the length check.
                    js.MaxJsonLength = 2147483644;
                    var decodedstring = js.Deserialize<Pair>(value);
                    e.Type = decodedstring.First.ToString();
                    e.SerializedValue = decodedstring.Second.ToString();
                }
                else
                {
                    // Without decoding, the type name is taken from the runtime type of the
                    // supplied data source, and value is passed through unchanged as the
                    // serialized text.
                    e.Type = dataSource.GetType().AssemblyQualifiedName;
                    e.SerializedValue = value;
                }
                // Contains is an ordinal, case-sensitive substring test on the type name, so any
                // assembly-qualified name containing Object, for example one for an object array,
                // takes this branch as long as a data source is present.
                if (e.Type.Contains("Object") && dataSource != null)
                {
                    object[,] newData = dataSource as object[,];
                    // A two-dimensional object array with rows has its second column assigned to
                    // DataSource. Any other value, including such an array with zero rows, is
                    // passed through unchanged.
                    if (newData != null && newData.GetLength(0) != 0)
                    {
                        for (int i = 0; i < newData.GetLength(0); i++)
                        {
                            e.DataSource = newData[i, 1];
                        }
                    }
                    else
                    {
                        e.DataSource = dataSource;
                    }
                }
                else
                {
                    e.DataSource = dataSource;
                }
                // A non-null data source marks the request as DataSourceToString. A null one marks
                // it as StringToDataSource, leaving the handler to rebuild the data from
                // SerializedValue.
                e.ConvertionType = dataSource != null ? ConvertionType.DataSourceToString : ConvertionType.StringToDataSource;
                // Subscribers read and fill the same instance that is returned, so the caller sees
                // whatever they set on it.
                this.onDataSourceSerializationHandler(this, e);
            }
            return e;
        }

        /// <summary>
        /// Occurs before and after the status of the current record is changed.
        /// </summary>
        /// <seealso cref="Syncfusion.Grouping.GridTable">GridTable</seealso>
        [Category("Table")]
        [Description("Occurs before and after the status of the current record is changed.")]
        public event CurrentRecordContextChangeEventHandler CurrentRecordContextChange
        {
            // Compare-and-swap add for CurrentRecordContextChange.
            add
            {
                CurrentRecordContextChangeEventHandler expected;
                CurrentRecordContextChangeEventHandler currentRecordContextChange = this.currentRecordContextChangeHandler;
                do
                {
                    expected = currentRecordContextChange;
                    CurrentRecordContextChangeEventHandler updated = (CurrentRecordContextChangeEventHandler)Delegate.Combine(expected, value);
                    currentRecordContextChange = Interlocked.CompareExchange<CurrentRecordContextChangeEventHandler>(ref this.currentRecordContextChangeHandler, updated, expected);
                }
                while (currentRecordContextChange != expected);
            }
            // Compare-and-swap removal for CurrentRecordContextChange.
            remove
            {
                CurrentRecordContextChangeEventHandler expected;
                CurrentRecordContextChangeEventHandler currentRecordContextChange = this.currentRecordContextChangeHandler;
                do
                {
                    expected = currentRecordContextChange;
                    CurrentRecordContextChangeEventHandler updated = (CurrentRecordContextChangeEventHandler)Delegate.Remove(expected, value);
                    currentRecordContextChange = Interlocked.CompareExchange<CurrentRecordContextChangeEventHandler>(ref this.currentRecordContextChangeHandler, updated, expected);
                }
                while (currentRecordContextChange != expected);
            }
        }

        /// <summary>
        /// Raises the OnCurrentRecordContextChange event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.CurrentRecordContextChangeEventArgs"/> that contain the event data.</param>
        protected virtual void OnCurrentRecordContextChange(CurrentRecordContextChangeEventArgs e)
        {
            // Invoked for every action that the interface method below lets through, so handlers
            // should inspect e.Action to tell the before and after phases apart.
            if (this.currentRecordContextChangeHandler != null)
            {
                this.currentRecordContextChangeHandler(this, e);
            }
        }

        void ITableEventsTarget.OnCurrentRecordContextChange(CurrentRecordContextChangeEventArgs e)
        {
            // After a failed record update (recordUpdateUnsuccessful set elsewhere), the
            // UpdatingSourceList step is cancelled. The early return means neither the chained
            // target nor this control's subscribers see that step, and the flag is not reset here.
            if (e.Action == CurrentRecordAction.UpdatingSourceList && this.recordUpdateUnsuccessful)
            {
                e.Cancel = true;
                return;
            }

            // Beginning an edit, cancelling an edit or cancelling a new record flags the control's
            // properties as changed. Any other action leaves IsPropertiesChanged as it was.
            if (e.Action == CurrentRecordAction.BeginEdit || e.Action == CurrentRecordAction.CancelEdit || e.Action == CurrentRecordAction.CancelNew)
            {
                this.IsPropertiesChanged = true;
            }

            // Only actions that passed the cancellation check reach the chained target and then
            // the local subscribers, in that order.
            if (tableEventsTarget != null)
                tableEventsTarget.OnCurrentRecordContextChange(e);

            this.OnCurrentRecordContextChange(e);
        }

        /// <summary>
        /// Occurs after a record with nested tables is collapsed.
        /// </summary>
        [Description("Occurs after a record with nested tables is collapsed.")]
        [Category("Table")]
        public event RecordEventHandler RecordCollapsed
        {
            // Compare-and-swap add for RecordCollapsed, the after-counterpart of RecordCollapsing.
            add
            {
                RecordEventHandler expected;
                RecordEventHandler recordCollapsed = this.recordCollapsedHandler;
                do
                {
                    expected = recordCollapsed;
                    RecordEventHandler updated = (RecordEventHandler)Delegate.Combine(expected, value);
                    recordCollapsed = Interlocked.CompareExchange<RecordEventHandler>(ref this.recordCollapsedHandler, updated, expected);
                }
                while (recordCollapsed != expected);
            }
            // Compare-and-swap removal for RecordCollapsed.
            remove
            {
                RecordEventHandler expected;
                RecordEventHandler recordCollapsed = this.recordCollapsedHandler;
                do
                {
                    expected = recordCollapsed;
                    RecordEventHandler updated = (RecordEventHandler)Delegate.Remove(expected, value);
                    recordCollapsed = Interlocked.CompareExchange<RecordEventHandler>(ref this.recordCollapsedHandler, updated, expected);
                }
                while (recordCollapsed != expected);
            }
        }

        /// <summary>
        /// Raises the OnRecordCollapsed event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.RecordEventArgs"/> that contain the event data.</param>
        protected virtual void OnRecordCollapsed(RecordEventArgs e)
        {
            // Null when nothing is subscribed; then the call is skipped.
            if (this.recordCollapsedHandler != null)
            {
                this.recordCollapsedHandler(this, e);
            }
        }

        /// <summary>
        /// Chained target first, then this control's RecordCollapsed subscribers.
        /// </summary>
        void ITableEventsTarget.OnRecordCollapsed(RecordEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnRecordCollapsed(e);

            this.OnRecordCollapsed(e);
        }

        /// <summary>
        /// Occurs after a members value was replaced by another value.
        /// </summary>
        [Browsable(false)]
        public event RecordValueChangedEventHandler RecordValueChanged
        {
            // Compare-and-swap add for RecordValueChanged, which pairs with RecordValueChanging
            // below.
            add
            {
                RecordValueChangedEventHandler expected;
                RecordValueChangedEventHandler recordValueChanged = this.recordValueChangedHandler;
                do
                {
                    expected = recordValueChanged;
                    RecordValueChangedEventHandler updated = (RecordValueChangedEventHandler)Delegate.Combine(expected, value);
                    recordValueChanged = Interlocked.CompareExchange<RecordValueChangedEventHandler>(ref this.recordValueChangedHandler, updated, expected);
                }
                while (recordValueChanged != expected);
            }
            // Compare-and-swap removal for RecordValueChanged.
            remove
            {
                RecordValueChangedEventHandler expected;
                RecordValueChangedEventHandler recordValueChanged = this.recordValueChangedHandler;
                do
                {
                    expected = recordValueChanged;
                    RecordValueChangedEventHandler updated = (RecordValueChangedEventHandler)Delegate.Remove(expected, value);
                    recordValueChanged = Interlocked.CompareExchange<RecordValueChangedEventHandler>(ref this.recordValueChangedHandler, updated, expected);
                }
                while (recordValueChanged != expected);
            }
        }

        /// <summary>
        /// Raises the OnRecordValueChanged event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.RecordValueChangedEventArgs"/> that contain the event data.</param>
        protected virtual void OnRecordValueChanged(RecordValueChangedEventArgs e)
        {
            // Handlers run with this control as the sender, not the object that originally
            // reported the change.
            if (this.recordValueChangedHandler != null)
            {
                this.recordValueChangedHandler(this, e);
            }
        }

        /// <summary>
        /// Chained target first, then this control's RecordValueChanged subscribers.
        /// </summary>
        void ITableEventsTarget.OnRecordValueChanged(RecordValueChangedEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnRecordValueChanged(e);

            this.OnRecordValueChanged(e);
        }

        /// <summary>
        /// Occurs after a record is deleted.
        /// </summary>
        [Category("Table")]
        [Description("Occurs after a record is deleted.")]
        public event RecordEventHandler RecordDeleted
        {
            // Compare-and-swap add for RecordDeleted.
            add
            {
                RecordEventHandler expected;
                RecordEventHandler recordDeleted = this.recordDeletedHandler;
                do
                {
                    expected = recordDeleted;
                    RecordEventHandler updated = (RecordEventHandler)Delegate.Combine(expected, value);
                    recordDeleted = Interlocked.CompareExchange<RecordEventHandler>(ref this.recordDeletedHandler, updated, expected);
                }
                while (recordDeleted != expected);
            }
            // Compare-and-swap removal for RecordDeleted.
            remove
            {
                RecordEventHandler expected;
                RecordEventHandler recordDeleted = this.recordDeletedHandler;
                do
                {
                    expected = recordDeleted;
                    RecordEventHandler updated = (RecordEventHandler)Delegate.Remove(expected, value);
                    recordDeleted = Interlocked.CompareExchange<RecordEventHandler>(ref this.recordDeletedHandler, updated, expected);
                }
                while (recordDeleted != expected);
            }
        }

        /// <summary>
        /// Raises the OnRecordDeleted event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.RecordEventArgs"/> that contain the event data.</param>
        protected virtual void OnRecordDeleted(RecordEventArgs e)
        {
            // Subscribers run before the reload below, so they still see the table as it was when
            // the deletion was reported.
            if (this.recordDeletedHandler != null)
            {
                this.recordDeletedHandler(this, e);
            }

            // The table is reloaded on every deletion, whether or not any handler is attached. An
            // override that skips the base call also skips this reload and leaves the table
            // unrefreshed.
            this.Table.Reload();
        }

        /// <summary>
        /// The chained target is notified before the local handlers and before the reload that
        /// OnRecordDeleted performs.
        /// </summary>
        void ITableEventsTarget.OnRecordDeleted(RecordEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnRecordDeleted(e);

            this.OnRecordDeleted(e);
        }

        /// <summary>
        /// Occurs when the Table.InvalidateSummariesTopDown of a Table is called.
        /// </summary>
        [Description("Occurs when the Table.InvalidateSummariesTopDown of a Table is called.")]
        [Category("Table")]
        public event TableEventHandler InvalidatingSummaries
        {
            // Compare-and-swap add for InvalidatingSummaries.
            add
            {
                TableEventHandler expected;
                TableEventHandler invalidatingSummaries = this.invalidatingSummariesHandler;
                do
                {
                    expected = invalidatingSummaries;
                    TableEventHandler updated = (TableEventHandler)Delegate.Combine(expected, value);
                    invalidatingSummaries = Interlocked.CompareExchange<TableEventHandler>(ref this.invalidatingSummariesHandler, updated, expected);
                }
                while (invalidatingSummaries != expected);
            }
            // Compare-and-swap removal for InvalidatingSummaries.
            remove
            {
                TableEventHandler expected;
                TableEventHandler invalidatingSummaries = this.invalidatingSummariesHandler;
                do
                {
                    expected = invalidatingSummaries;
                    TableEventHandler updated = (TableEventHandler)Delegate.Remove(expected, value);
                    invalidatingSummaries = Interlocked.CompareExchange<TableEventHandler>(ref this.invalidatingSummariesHandler, updated, expected);
                }
                while (invalidatingSummaries != expected);
            }
        }

        /// <summary>
        /// Raises the OnInvalidatingSummaries event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.TableEventArgs"/> that contain the event data.</param>
        protected virtual void OnInvalidatingSummaries(TableEventArgs e)
        {
            // Skipped when the field is null, which is the state after the last handler is
            // removed.
            if (this.invalidatingSummariesHandler != null)
            {
                this.invalidatingSummariesHandler(this, e);
            }
        }

        /// <summary>
        /// Chained target first, then this control's InvalidatingSummaries subscribers.
        /// </summary>
        void ITableEventsTarget.OnInvalidatingSummaries(TableEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnInvalidatingSummaries(e);

            this.OnInvalidatingSummaries(e);
        }

        /// <summary>
        /// Occurs when a RecordFieldCell cell's value is changed and before Record.SetValue is called.
        /// </summary>
        [Description("Occurs when a RecordFieldCell cell's value is changed and before Record.SetValue is called.")]
        [Category("Table")]
        public event RecordValueChangingEventHandler RecordValueChanging
        {
            // Compare-and-swap add for RecordValueChanging.
            add
            {
                RecordValueChangingEventHandler expected;
                RecordValueChangingEventHandler recordValueChanging = this.recordValueChangingHandler;
                do
                {
                    expected = recordValueChanging;
                    RecordValueChangingEventHandler updated = (RecordValueChangingEventHandler)Delegate.Combine(expected, value);
                    recordValueChanging = Interlocked.CompareExchange<RecordValueChangingEventHandler>(ref this.recordValueChangingHandler, updated, expected);
                }
                while (recordValueChanging != expected);
            }
            // Compare-and-swap removal for RecordValueChanging.
            remove
            {
                RecordValueChangingEventHandler expected;
                RecordValueChangingEventHandler recordValueChanging = this.recordValueChangingHandler;
                do
                {
                    expected = recordValueChanging;
                    RecordValueChangingEventHandler updated = (RecordValueChangingEventHandler)Delegate.Remove(expected, value);
                    recordValueChanging = Interlocked.CompareExchange<RecordValueChangingEventHandler>(ref this.recordValueChangingHandler, updated, expected);
                }
                while (recordValueChanging != expected);
            }
        }

        /// <summary>
        /// Raises the OnRecordValueChanging event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.RecordValueChangingEventArgs"/> that contain the event data.</param>
        protected virtual void OnRecordValueChanging(RecordValueChangingEventArgs e)
        {
            // Handlers receive the argument object the interface method was given, so values they
            // set on it are visible to whoever raised the event once this returns.
            if (this.recordValueChangingHandler != null)
            {
                this.recordValueChangingHandler(this, e);
            }
        }

        /// <summary>
        /// The chained target runs first, so this control's RecordValueChanging handlers see any
        /// changes it made to e.
        /// </summary>
        void ITableEventsTarget.OnRecordValueChanging(RecordValueChangingEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnRecordValueChanging(e);

            this.OnRecordValueChanging(e);
        }

        /// <summary>
        /// Occurs before records are categorized after a table is marked dirty.
        /// </summary>
        /// <seealso cref="Syncfusion.Grouping.GridTable">GridTable</seealso>
        [Description("Occurs before records are categorized after a table is marked dirty.")]
        [Category("Table")]
        public event TableEventHandler CategorizingRecords
        {
            // Compare-and-swap add for CategorizingRecords.
            add
            {
                TableEventHandler expected;
                TableEventHandler categorizingRecords = this.categorizingRecordsHandler;
                do
                {
                    expected = categorizingRecords;
                    TableEventHandler updated = (TableEventHandler)Delegate.Combine(expected, value);
                    categorizingRecords = Interlocked.CompareExchange<TableEventHandler>(ref this.categorizingRecordsHandler, updated, expected);
                }
                while (categorizingRecords != expected);
            }
            // Compare-and-swap removal for CategorizingRecords.
            remove
            {
                TableEventHandler expected;
                TableEventHandler categorizingRecords = this.categorizingRecordsHandler;
                do
                {
                    expected = categorizingRecords;
                    TableEventHandler updated = (TableEventHandler)Delegate.Remove(expected, value);
                    categorizingRecords = Interlocked.CompareExchange<TableEventHandler>(ref this.categorizingRecordsHandler, updated, expected);
                }
                while (categorizingRecords != expected);
            }
        }

        /// <summary>
        /// Raises the OnCategorizingRecords event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.TableEventArgs"/> that contain the event data.</param>
        protected virtual void OnCategorizingRecords(TableEventArgs e)
        {
            // Invoked only when handlers are attached; the paired CategorizedRecords raiser above
            // follows the same pattern.
            if (this.categorizingRecordsHandler != null)
            {
                this.categorizingRecordsHandler(this, e);
            }
        }

        /// <summary>
        /// Chained target first, then this control's CategorizingRecords subscribers.
        /// </summary>
        void ITableEventsTarget.OnCategorizingRecords(TableEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnCategorizingRecords(e);

            this.OnCategorizingRecords(e);
        }

        /// <summary>
        /// Occurs before the records for a group are sorted.
        /// </summary>
        /// <seealso cref="Syncfusion.Grouping.GridTable">GridTable</seealso>
        [Category("Table")]
        [Description("Occurs before the records for a group are sorted.")]
        public event GroupEventHandler SortingItemsInGroup
        {
            // Compare-and-swap add for SortingItemsInGroup; it shares the GroupEventHandler type
            // with GroupExpanded but uses its own field.
            add
            {
                GroupEventHandler expected;
                GroupEventHandler sortingItemsInGroup = this.sortingItemsInGroupHandler;
                do
                {
                    expected = sortingItemsInGroup;
                    GroupEventHandler updated = (GroupEventHandler)Delegate.Combine(expected, value);
                    sortingItemsInGroup = Interlocked.CompareExchange<GroupEventHandler>(ref this.sortingItemsInGroupHandler, updated, expected);
                }
                while (sortingItemsInGroup != expected);
            }
            // Compare-and-swap removal for SortingItemsInGroup.
            remove
            {
                GroupEventHandler expected;
                GroupEventHandler sortingItemsInGroup = this.sortingItemsInGroupHandler;
                do
                {
                    expected = sortingItemsInGroup;
                    GroupEventHandler updated = (GroupEventHandler)Delegate.Remove(expected, value);
                    sortingItemsInGroup = Interlocked.CompareExchange<GroupEventHandler>(ref this.sortingItemsInGroupHandler, updated, expected);
                }
                while (sortingItemsInGroup != expected);
            }
        }

        /// <summary>
        /// Raises the OnSortingItemsInGroup event.
        /// </summary>
        /// <param name="e">A <see cref="GroupEventArgs"/> that contain the event data.</param>
        protected virtual void OnSortingItemsInGroup(GroupEventArgs e)
        {
            // No call is made when no handler is attached.
            if (this.sortingItemsInGroupHandler != null)
            {
                this.sortingItemsInGroupHandler(this, e);
            }
        }


        /// <summary>
        /// Chained target first, then this control's SortingItemsInGroup subscribers.
        /// </summary>
        void ITableEventsTarget.OnSortingItemsInGroup(GroupEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnSortingItemsInGroup(e);

            this.OnSortingItemsInGroup(e);
        }

        /// <summary>
        /// Occurs before a record with nested tables is collapsed.
        /// </summary>
        [Category("Table")]
        [Description("Occurs before a record with nested tables is collapsed.")]
        public event RecordEventHandler RecordCollapsing
        {
            // Compare-and-swap add for RecordCollapsing.
            add
            {
                RecordEventHandler expected;
                RecordEventHandler recordCollapsing = this.recordCollapsingHandler;
                do
                {
                    expected = recordCollapsing;
                    RecordEventHandler updated = (RecordEventHandler)Delegate.Combine(expected, value);
                    recordCollapsing = Interlocked.CompareExchange<RecordEventHandler>(ref this.recordCollapsingHandler, updated, expected);
                }
                while (recordCollapsing != expected);
            }
            // Compare-and-swap removal for RecordCollapsing.
            remove
            {
                RecordEventHandler expected;
                RecordEventHandler recordCollapsing = this.recordCollapsingHandler;
                do
                {
                    expected = recordCollapsing;
                    RecordEventHandler updated = (RecordEventHandler)Delegate.Remove(expected, value);
                    recordCollapsing = Interlocked.CompareExchange<RecordEventHandler>(ref this.recordCollapsingHandler, updated, expected);
                }
                while (recordCollapsing != expected);
            }
        }


        /// <summary>
        /// Raises the OnRecordCollapsing event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.RecordEventArgs"/> that contain the event data.</param>
        protected virtual void OnRecordCollapsing(RecordEventArgs e)
        {
            // Runs the handlers with the same argument object the chained target already received.
            if (this.recordCollapsingHandler != null)
            {
                this.recordCollapsingHandler(this, e);
            }
        }

        /// <summary>
        /// Chained target first, then this control's RecordCollapsing subscribers.
        /// </summary>
        void ITableEventsTarget.OnRecordCollapsing(RecordEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnRecordCollapsing(e);

            this.OnRecordCollapsing(e);
        }

        /// <summary>
        /// Occurs when an unknown exception has been cached while modifying underlying data in the datasource.
        /// </summary>
        /// <seealso cref="Syncfusion.Grouping.GridTable">GridTable</seealso>
        [Description("Occurs when an unknown exception has been cached while modifying underlying data in the datasource.")]
        [Category("Table")]
        public event ExceptionRaisedEventHandler ExceptionRaised
        {
            // Compare-and-swap add for ExceptionRaised.
            add
            {
                ExceptionRaisedEventHandler expected;
                ExceptionRaisedEventHandler exceptionRaised = this.exceptionRaisedHandler;
                do
                {
                    expected = exceptionRaised;
                    ExceptionRaisedEventHandler updated = (ExceptionRaisedEventHandler)Delegate.Combine(expected, value);
                    exceptionRaised = Interlocked.CompareExchange<ExceptionRaisedEventHandler>(ref this.exceptionRaisedHandler, updated, expected);
                }
                while (exceptionRaised != expected);
            }
            // Compare-and-swap removal for ExceptionRaised.
            remove
            {
                ExceptionRaisedEventHandler expected;
                ExceptionRaisedEventHandler exceptionRaised = this.exceptionRaisedHandler;
                do
                {
                    expected = exceptionRaised;
                    ExceptionRaisedEventHandler updated = (ExceptionRaisedEventHandler)Delegate.Remove(expected, value);
                    exceptionRaised = Interlocked.CompareExchange<ExceptionRaisedEventHandler>(ref this.exceptionRaisedHandler, updated, expected);
                }
                while (exceptionRaised != expected);
            }
        }

        /// <summary>
        /// Raises the OnExceptionRaised event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.ExceptionRaisedEventArgs"/> that contain the event data.</param>
        protected virtual void OnExceptionRaised(ExceptionRaisedEventArgs e)
        {
            // Handlers can set Cancel on e; the interface method below reads it after this
            // returns.
            if (this.exceptionRaisedHandler != null)
            {
                this.exceptionRaisedHandler(this, e);
            }
        }

        /// <summary>
        /// Besides forwarding the exception, this path collects its message into WarningMessage
        /// unless a handler cancels or configuration suppresses it.
        /// </summary>
        void ITableEventsTarget.OnExceptionRaised(ExceptionRaisedEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnExceptionRaised(e);

            // Both the chained target and the local subscribers have run before Cancel is checked,
            // so either can keep the message out of WarningMessage.
            this.OnExceptionRaised(e);
            bool Supresserror = false;
            // A missing or unparsable SuppressValidationError setting makes TryParse return false,
            // so messages are collected by default. Only text that parses as true, such as "true"
            // or "True", turns collection off.
            bool.TryParse(ConfigurationManager.AppSettings["SuppressValidationError"], out Supresserror);
            // Both conditions must hold: an uncancelled exception with suppression off adds its
            // message, and anything else leaves WarningMessage untouched.
            if (!e.Cancel && !Supresserror)
            {
                string exceptionMsg = e.Exception.Message;
                // Messages pile up across exceptions. Starting from an empty WarningMessage,
                // messages A and then B give A, then A followed by a backslash, the letter n and
                // B.
                if (this.WarningMessage == string.Empty)
                {
                    this.WarningMessage = exceptionMsg;
                }
                else
                {
                    // The separator is the two characters backslash and n, not a newline
                    // character.
                    this.WarningMessage = this.WarningMessage + "\\n" + exceptionMsg;
                }
            }
        }
        /// <summary>
        /// Occurs after a record with nested tables is expanded.
        /// </summary>
        [Category("Table")]
        [Description("Occurs after a record with nested tables is expanded.")]
        public event RecordEventHandler RecordExpanded
        {
            // Compare-and-swap add for RecordExpanded, the counterpart of RecordCollapsed.
            add
            {
                RecordEventHandler expected;
                RecordEventHandler recordExpanded = this.recordExpandedHandler;
                do
                {
                    expected = recordExpanded;
                    RecordEventHandler updated = (RecordEventHandler)Delegate.Combine(expected, value);
                    recordExpanded = Interlocked.CompareExchange<RecordEventHandler>(ref this.recordExpandedHandler, updated, expected);
                }
                while (recordExpanded != expected);
            }
            // Compare-and-swap removal for RecordExpanded.
            remove
            {
                RecordEventHandler expected;
                RecordEventHandler recordExpanded = this.recordExpandedHandler;
                do
                {
                    expected = recordExpanded;
                    RecordEventHandler updated = (RecordEventHandler)Delegate.Remove(expected, value);
                    recordExpanded = Interlocked.CompareExchange<RecordEventHandler>(ref this.recordExpandedHandler, updated, expected);
                }
                while (recordExpanded != expected);
            }
        }

        /// <summary>
        /// Raises the OnRecordExpanded event.
        /// </summary>
        /// <param name="e">A <see cref="Syncfusion.Grouping.RecordEventArgs"/> that contain the event data.</param>
        protected virtual void OnRecordExpanded(RecordEventArgs e)
        {
            // Skipped when no handler is attached.
            if (this.recordExpandedHandler != null)
            {
                this.recordExpandedHandler(this, e);
            }
        }

        /// <summary>
        /// Chained target first, then this control's RecordExpanded subscribers, the same order
        /// used by the other forwarded table events.
        /// </summary>
        void ITableEventsTarget.OnRecordExpanded(RecordEventArgs e)
        {
            if (tableEventsTarget != null)
                tableEventsTarget.OnRecordExpanded(e);

            this.OnRecordExpanded(e);
        }
        #endregion
    }    
}
