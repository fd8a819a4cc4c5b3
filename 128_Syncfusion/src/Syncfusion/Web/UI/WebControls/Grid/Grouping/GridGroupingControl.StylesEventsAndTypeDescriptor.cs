/*
 * Supplies the grid's image root path, its default table style, helpers that copy CSS key/value
 * pairs into style collections or a CSS string, and the grid's events. Each table event takes the
 * same path: the ITableEventsTarget method first forwards to tableEventsTarget when one is set,
 * then calls the protected virtual On method, which invokes this control's own subscribers. Every
 * event adds and removes handlers through a compare-exchange loop on a private delegate field. The
 * ICustomTypeDescriptor implementation hands most calls to TypeDescriptor. For properties, it
 * appends one descriptor per nested related table and reuses the combined collection across calls
 * while its names and counts stay the same.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	public partial class GridGroupingControl : DataBoundControl, Shared.Common.IAutoFormat,
		Syncfusion.Web.UI.WebControls.Grid.Grouping.IPagingContainer, System.Web.UI.WebControls.IPageableItemContainer,
		Syncfusion.Web.UI.WebControls.Grid.Grouping.IImagePropertiesOwner,
		Syncfusion.Web.UI.WebControls.Grid.Grouping.IPropertiesCollectionOwner,
		Syncfusion.Web.UI.WebControls.Grid.Grouping.IOptionsOwner, 
		System.Web.UI.IPostBackEventHandler, System.ComponentModel.ICustomTypeDescriptor,
		ITableEventsTarget, IScriptProviderService, IScriptControl
	{
		/// <summary>
		/// Specifies the image root path.
		/// </summary>
		/// <value>The image root path.</value>
		[Browsable(false)]
		[DefaultValue("/Syncfusion_6_3_0_2/Resources/GroupingGridWeb/Images/")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Specifies the root path of all images used by the grid control.  Specify String.Empty to make it use the embedded resources.")]
		public string ImageFilesPath
		{
			get
			{
				// A null entry means the property was never set, or was set to the default
				// literal. In that case the getter returns that literal.
				object path = ViewState["ImagesPath"];
				if (path == null)
					return "/Syncfusion_6_3_0_2/Resources/GroupingGridWeb/Images/";

				// Stored values are trimmed on each read, so " /img/ " comes back as "/img/". An
				// empty string stored here comes back empty, not as the default, which the
				// description links to using embedded resources.
				return ((string) path).Trim();
			}
			set
			{
				// Assigning the default literal stores null, so the default is not kept in view
				// state and the getter falls back to it. Any other value, including an empty
				// string, is stored as given.
				ViewState["ImagesPath"] = (value != "/Syncfusion_6_3_0_2/Resources/GroupingGridWeb/Images/" ? value : null);
			}
		}
	
		/// <summary>
		/// Creates the control style
		/// </summary>
		/// <returns>An instance of the Style class</returns>
		protected override Style CreateControlStyle()
		{
			// The style is built over the control's ViewState, so its settings are kept in the
			// control's state bag. The initializer gives defaults of gridlines in both directions
			// and zero cell padding and spacing.
			return new TableStyle(ViewState)
									{
									  GridLines = GridLines.Both,
									  CellPadding = 0,
									  CellSpacing = 0
									};
		}

		/// <summary>
		/// Assigns each of the style properties to the web control
		/// </summary>
		/// <param name="c">The web control</param>
		/// <param name="attributes">The styles</param>
		private void AddStylesToControl(WebControl c, Hashtable attributes)
		{
			// Each value is cast to string, so a non-string value in the table throws
			// InvalidCastException. Entries follow Hashtable enumeration order, which is not the
			// order they were inserted.
			foreach (string key in attributes.Keys)
			{
				c.Style.Add(key, (string) attributes[key]);
			}
		}

		/// <summary>
		/// Generates a string of CSS from the specified hashtable
		/// </summary>
		/// <param name="attributes">The CSS atributes to format</param>
		/// <returns>A string of CSS</returns>
		private string GetStyleHtml(Hashtable attributes)
		{
			// Builds "key:value;" pairs. For the entries color=red and width=10px the result is
			// "color:red;width:10px;" (pair order as Hashtable enumerates). An empty table yields
			// "".
			string attributeText = "";
			foreach (string key in attributes.Keys)
			{
				// No escaping or trimming is applied, so keys and values appear in the output
				// exactly as stored.
				attributeText += key + ":" + (string) attributes[key] + ";";
			}
			return attributeText;
		}

		/// <summary>
		/// Adds STYLE attributes stored as string pair properties of a hashtable
		/// object to passed CSSStyleCollection object.
		/// </summary>
		/// <param name="collection">
		/// The destination CSSStyleCollection object.
		/// </param>
		/// <param name="attributes">
		/// The source Hashtable object containing the string pairs of the STYLE attributes.
		/// </param>
		internal void AddStyleAttributes(CssStyleCollection collection, Hashtable attributes)
		{
			// Same copy as AddStylesToControl, but into a collection the caller passes in rather
			// than a control's Style. Values must be strings or the cast throws.
			foreach (string key in attributes.Keys)
			{
				collection.Add(key, (string) attributes[key]);
			}
		}

		/// <summary>
		/// Adds STYLE attributes stored as string pair properties of a CssStyleCollection
		/// object to passed CSSStyleCollection object.
		/// </summary>
		/// <param name="dest">
		/// The destination CSSStyleCollection object.
		/// </param>
		/// <param name="source">
		/// The source CSSStyleCollection object containing the string pairs of the STYLE attributes.
		/// </param>
		internal void AddStyleAttributes(CssStyleCollection dest, CssStyleCollection source)
		{
			// Copies every key of source with its current value. Source keeps its entries; only
			// dest is changed.
			foreach (string key in source.Keys)
			{
				dest.Add(key, source[key]);
			}
		}

		#region Event Handling

		/// <summary>
		/// Occurs before a group is collapsed.
		/// </summary>
		[Category("Table")]
		[Description("Occurs before a group is collapsed.")]
		public event GroupEventHandler GroupCollapsed
		{
			add
			{
				// Reads the current delegate, builds the combined delegate, then publishes it only
				// if the field still holds the value that was read. If another thread changed the
				// field first, CompareExchange returns that newer value, and the loop retries with
				// it so neither change is lost.
				GroupEventHandler expected;
				GroupEventHandler handler = this.groupCollapsed;
				do
				{
					expected = handler;
					GroupEventHandler updated = (GroupEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<GroupEventHandler>(ref this.groupCollapsed, updated, expected);
				}
				while (!ReferenceEquals(handler, expected));
			}
			remove
			{
				// Mirrors the add loop with Delegate.Remove. Removing the last handler leaves the
				// field null, and removing a handler that is not subscribed leaves the list as it
				// was.
				GroupEventHandler expected;
				GroupEventHandler handler = this.groupCollapsed;
				do
				{
					expected = handler;
					GroupEventHandler updated = (GroupEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<GroupEventHandler>(ref this.groupCollapsed, updated, expected);
				}
				while (!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Raises the GroupCollapsed event.
		/// </summary>
		/// <param name="e">A GroupEventArgs that contains the event data.</param>
		protected virtual void OnGroupCollapsed(GroupEventArgs e)
		{
			// Invokes the subscribed handlers in the order they were added, with this control as
			// sender. When nothing is subscribed the field is null and no call is made.
			if (this.groupCollapsed != null)
			{
				this.groupCollapsed(this, e);
			}
		}

		/// <summary>
		/// Order matters here: tableEventsTarget sees the event before this control's own
		/// subscribers do. The same order holds in each ITableEventsTarget method below.
		/// </summary>
		void ITableEventsTarget.OnGroupCollapsed(GroupEventArgs e)
		{
			if (tableEventsTarget != null)
			{
				tableEventsTarget.OnGroupCollapsed(e);
			}

			this.OnGroupCollapsed(e);
		}


		/// <summary>
		/// Occurs when new records were selected by the user. Cancelable.
		/// </summary>
		[Category("User Action")]
		[Description("Occurs when new records were selected by the user. Cancelable.")]
		public event SelectedRecordsChangedEventHandler SelectedRecordsChanging
		{
			// Same compare-exchange pattern as GroupCollapsed, applied to the
			// selectedRecordsChanging field.
			add
			{
				SelectedRecordsChangedEventHandler expected;
				SelectedRecordsChangedEventHandler handler = this.selectedRecordsChanging;
				do
				{
					expected = handler;
					SelectedRecordsChangedEventHandler updated = (SelectedRecordsChangedEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<SelectedRecordsChangedEventHandler>(ref this.selectedRecordsChanging, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				SelectedRecordsChangedEventHandler expected;
				SelectedRecordsChangedEventHandler handler = this.selectedRecordsChanging;
				do
				{
					expected = handler;
					SelectedRecordsChangedEventHandler updated = (SelectedRecordsChangedEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<SelectedRecordsChangedEventHandler>(ref this.selectedRecordsChanging, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Raises the SelectedRecordsChanging event.
		/// </summary>
		/// <param name="e">A SelectedRecordsChangedEventArgs that contains the event data.</param>
		protected virtual void OnSelectedRecordsChanging(SelectedRecordsChangedEventArgs e)
		{
			// Handlers may cancel through the event arguments. Any cancel flag they set is left on
			// e for the caller to read after this returns.
			if (this.selectedRecordsChanging != null)
			{
				this.selectedRecordsChanging(this, e);
			}
		}

		/// <summary>
		/// Unlike the other table events, this one reaches this control's subscribers only under a
		/// condition.
		/// </summary>
		void ITableEventsTarget.OnSelectedRecordsChanging(SelectedRecordsChangedEventArgs e)
		{
			if (tableEventsTarget != null)
			{
				tableEventsTarget.OnSelectedRecordsChanging(e);
			}

			// This control's subscribers are notified only during a postback and while isOnLoad is
			// false. On the first request, or while isOnLoad is set, only tableEventsTarget
			// receives the change.
			if (!isOnLoad && this.Page.IsPostBack)
				this.OnSelectedRecordsChanging(e);
		}


		/// <summary>
		/// Occurs before the table processes the System.ComponentModel.IBindingList.ListChanged event.
		/// </summary>
		[Category("Table")]
		[Description("Occurs before the table processes the IBindingList.ListChanged event.")]
		public event TableListChangedEventHandler SourceListListChanged
		{
			add
			{
				TableListChangedEventHandler expected;
				TableListChangedEventHandler handler = this.sourceListListChanged;
				do
				{
					expected = handler;
					TableListChangedEventHandler updated = (TableListChangedEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<TableListChangedEventHandler>(ref this.sourceListListChanged, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				TableListChangedEventHandler expected;
				TableListChangedEventHandler handler = this.sourceListListChanged;
				do
				{
					expected = handler;
					TableListChangedEventHandler updated = (TableListChangedEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<TableListChangedEventHandler>(ref this.sourceListListChanged, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Raises the SourceListListChanged event.
		/// </summary>
		/// <param name="e">A TableListChangedEventArgs that contains the event data.</param>
		protected virtual void OnSourceListListChanged(TableListChangedEventArgs e)
		{
			// Raised with the same TableListChangedEventArgs the table passed in, so handlers read
			// the list change from it.
			if (this.sourceListListChanged != null)
			{
				this.sourceListListChanged(this, e);
			}
		}

		/// <summary>
		/// Forwarded to tableEventsTarget first, then raised on this control, with no postback
		/// check.
		/// </summary>
		void ITableEventsTarget.OnSourceListListChanged(TableListChangedEventArgs e)
		{
			if (tableEventsTarget != null)
			{
				tableEventsTarget.OnSourceListListChanged(e);
			}

			this.OnSourceListListChanged(e);
		}


		/// <summary>
		/// Occurs when the Table.InvalidateCounterTopDown method of a table was called.
		/// </summary>
		[Category("Table")]
		[Description("Occurs when the Table.InvalidateCounterTopDown method of a table was called.")]
		public event TableEventHandler InvalidatingCounters
		{
			add
			{
				TableEventHandler expected;
				TableEventHandler handler = this.invalidatingCounters;
				do
				{
					expected = handler;
					TableEventHandler updated = (TableEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<TableEventHandler>(ref this.invalidatingCounters, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				TableEventHandler expected;
				TableEventHandler handler = this.invalidatingCounters;
				do
				{
					expected = handler;
					TableEventHandler updated = (TableEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<TableEventHandler>(ref this.invalidatingCounters, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Raises the InvalidatingCounters event.
		/// </summary>
		/// <param name="e">A TableEventArgs that contains the event data.</param>
		protected virtual void OnInvalidatingCounters(TableEventArgs e)
		{
			// No handlers means no call. The event carries TableEventArgs rather than group or
			// record arguments.
			if (this.invalidatingCounters != null)
			{
				this.invalidatingCounters(this, e);
			}
		}

		/// <summary>
		/// Both receivers get the same TableEventArgs instance, so a value tableEventsTarget sets
		/// on it is visible to this control's subscribers.
		/// </summary>
		void ITableEventsTarget.OnInvalidatingCounters(TableEventArgs e)
		{
			if (tableEventsTarget != null)
			{
				tableEventsTarget.OnInvalidatingCounters(e);
			}

			this.OnInvalidatingCounters(e);
		}
		
		
		/// <summary>
		/// Occurs before a record is deleted.
		/// </summary>
		[Category("Table")]
		[Description("Occurs before a record is deleted.")]
		public event RecordEventHandler RecordDeleting
		{
			add
			{
				RecordEventHandler expected;
				RecordEventHandler handler = this.recordDeleting;
				do
				{
					expected = handler;
					RecordEventHandler updated = (RecordEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<RecordEventHandler>(ref this.recordDeleting, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				RecordEventHandler expected;
				RecordEventHandler handler = this.recordDeleting;
				do
				{
					expected = handler;
					RecordEventHandler updated = (RecordEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<RecordEventHandler>(ref this.recordDeleting, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Raises the RecordDeleting event.
		/// </summary>
		/// <param name="e">A RecordEventArgs that contains the event data.</param>
		protected virtual void OnRecordDeleting(RecordEventArgs e)
		{
			// Raised before deletion, so handlers run while the record is still present.
			if (this.recordDeleting != null)
			{
				this.recordDeleting(this, e);
			}
		}

		/// <summary>
		/// Forwarded first, then raised locally, in the same order as the other table events.
		/// </summary>
		void ITableEventsTarget.OnRecordDeleting(RecordEventArgs e)
		{
			if (tableEventsTarget != null)
			{
				tableEventsTarget.OnRecordDeleting(e);
			}

			this.OnRecordDeleting(e);
		}


		/// <summary>
		/// Occurs after the records for a group are sorted.
		/// </summary>
		[Category("Table")]
		[Description("Occurs after the records for a group are sorted.")]
		public event GroupEventHandler SortedItemsInGroup
		{
			add
			{
				GroupEventHandler expected;
				GroupEventHandler handler = this.sortedItemsInGroup;
				do
				{
					expected = handler;
					GroupEventHandler updated = (GroupEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<GroupEventHandler>(ref this.sortedItemsInGroup, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				GroupEventHandler expected;
				GroupEventHandler handler = this.sortedItemsInGroup;
				do
				{
					expected = handler;
					GroupEventHandler updated = (GroupEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<GroupEventHandler>(ref this.sortedItemsInGroup, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Raises the SortedItemsInGroup event.
		/// </summary>
		/// <param name="e">A GroupEventArgs that contains the event data.</param>
		protected virtual void OnSortedItemsInGroup(GroupEventArgs e)
		{
			// Handlers get the GroupEventArgs for the group whose records were sorted.
			if (this.sortedItemsInGroup != null)
			{
				this.sortedItemsInGroup(this, e);
			}
		}

		/// <summary>
		/// Unconditional forwarding: tableEventsTarget, then this control's subscribers.
		/// </summary>
		void ITableEventsTarget.OnSortedItemsInGroup(GroupEventArgs e)
		{
			if (tableEventsTarget != null)
			{
				tableEventsTarget.OnSortedItemsInGroup(e);
			}

			this.OnSortedItemsInGroup(e);
		}


		/// <summary>
		/// Occurs before a group is expanded.
		/// </summary>
		[Category("Table")]
		[Description("Occurs before a group is expanded.")]
		public event GroupEventHandler GroupExpanding
		{
			add
			{
				GroupEventHandler expected;
				GroupEventHandler handler = this.groupExpanding;
				do
				{
					expected = handler;
					GroupEventHandler updated = (GroupEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<GroupEventHandler>(ref this.groupExpanding, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				GroupEventHandler expected;
				GroupEventHandler handler = this.groupExpanding;
				do
				{
					expected = handler;
					GroupEventHandler updated = (GroupEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<GroupEventHandler>(ref this.groupExpanding, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Raises the GroupExpanding event.
		/// </summary>
		/// <param name="e">A GroupEventArgs that contains the event data.</param>
		protected virtual void OnGroupExpanding(GroupEventArgs e)
		{
			// Invokes subscribers while the group is still collapsed, since the event occurs
			// before expansion.
			if (this.groupExpanding != null)
			{
				this.groupExpanding(this, e);
			}
		}

		/// <summary>
		/// Same two-step dispatch as the other group events.
		/// </summary>
		void ITableEventsTarget.OnGroupExpanding(GroupEventArgs e)
		{
			if (tableEventsTarget != null)
			{
				tableEventsTarget.OnGroupExpanding(e);
			}

			this.OnGroupExpanding(e);
		}


		/// <summary>
		/// Occurs when a summary has been marked dirty.
		/// </summary>
		[Browsable(false)]
		[Category("Table")]
		[Description("Occurs when a summary has been marked dirty.")]
		public event GroupEventHandler GroupSummaryInvalidated
		{
			// The event carries Browsable(false), so it is left out of the property browser but
			// can still be subscribed in code.
			add
			{
				GroupEventHandler expected;
				GroupEventHandler handler = this.groupSummaryInvalidated;
				do
				{
					expected = handler;
					GroupEventHandler updated = (GroupEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<GroupEventHandler>(ref this.groupSummaryInvalidated, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				GroupEventHandler expected;
				GroupEventHandler handler = this.groupSummaryInvalidated;
				do
				{
					expected = handler;
					GroupEventHandler updated = (GroupEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<GroupEventHandler>(ref this.groupSummaryInvalidated, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Raises the GroupSummaryInvalidated event.
		/// </summary>
		/// <param name="e">A GroupEventArgs that contains the event data.</param>
		protected virtual void OnGroupSummaryInvalidated(GroupEventArgs e)
		{
			if (this.groupSummaryInvalidated != null)
			{
				this.groupSummaryInvalidated(this, e);
			}
		}

		/// <summary>
		/// Forwarded first, then raised on this control.
		/// </summary>
		void ITableEventsTarget.OnGroupSummaryInvalidated(GroupEventArgs e)
		{
			if (tableEventsTarget != null)
			{
				tableEventsTarget.OnGroupSummaryInvalidated(e);
			}

			this.OnGroupSummaryInvalidated(e);
		}
		#endregion

		#region ICustomTypeDescriptor implementation

		/// <summary>
		/// Each of these members passes true for noCustomTypeDesc, so TypeDescriptor reads the
		/// type's own metadata instead of calling back into this implementation, which would
		/// recurse without end.
		/// </summary>
		System.ComponentModel.AttributeCollection System.ComponentModel.ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string System.ComponentModel.ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		string System.ComponentModel.ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter System.ComponentModel.ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		object System.ComponentModel.ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties()
		{
			// The no-argument form goes through the attribute overload, so both forms share the
			// same cache.
			return ((System.ComponentModel.ICustomTypeDescriptor) this).GetProperties(null);
		}

		// caching previously used property descriptors.
		PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// The type's own properties are read with an empty filter, again without calling back
			// into this implementation. The stored base set is replaced only on the first call or
			// when its count changes.
			PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this, new Attribute[] {}, true);
			if (typeProperties == null || pdc.Count != pdcPropertiesCount)
			{
				pdcPropertiesCount = pdc.Count;
				typeProperties = pdc;
			}

			ArrayList list = new ArrayList();

			// Attributes shared by every added relation descriptor: shown in the property browser,
			// skipped by designer and XML serialization, refreshing all properties when changed,
			// and grouped under the TableDescriptors category.
			Attribute[] atts = new Attribute[]
			                   	{
			                   		new BrowsableAttribute(true), 
																new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden),
																new System.Xml.Serialization.XmlIgnoreAttribute(),
			                   		new RefreshPropertiesAttribute(RefreshProperties.All),
			                   		new CategoryAttribute("TableDescriptors")
			                   	};
			// Names are built by joining table and relation names. A main table "Orders" with
			// relation "Items", whose child has relation "Notes", yields "OrdersItems" and
			// "OrdersItemsNotes".
			string currentName = TableDescriptor.Name;
			foreach (RelationDescriptor childTableDescriptor in TableDescriptor.Relations)
			{
				AddRelations(list, childTableDescriptor.ChildTableDescriptor, currentName + childTableDescriptor.Name, atts);
			}

			// compare collections... check if it is needed to re-create the collection

			bool equals = true;
			// The cached collection is reused only when the new list has the same length and the
			// same names in the same order as the previous list, and the base property count
			// matches the count saved on the last call.
			if (tdPropertiesCache.Count != list.Count || typePropertiesCount != typeProperties.Count)
				equals = false;
			else
			{
				for (int i = 0; i < tdPropertiesCache.Count; i++)
					if (((PropertyDescriptor)tdPropertiesCache[i]).Name != ((PropertyDescriptor)list[i]).Name)
					{
						equals = false;
						break;
					}
			}

			// Saved before any rebuild, so the next call compares against what this call produced.
			typePropertiesCount = typeProperties.Count;
			tdPropertiesCache = list;

			// On a rebuild, base properties come first and relation descriptors follow. For
			// example, 40 base properties and 2 relations give a 42-entry array, with relations at
			// indexes 40 and 41.
			if (pdcCache == null || !equals)
			{
				// re-create PropertyDescriptorCollection
				PropertyDescriptor[] arr = new PropertyDescriptor[typeProperties.Count + list.Count];
				typeProperties.CopyTo(arr, 0);
				list.CopyTo(arr, typeProperties.Count);
				pdcCache = new PropertyDescriptorCollection(arr);
			}

			// When nothing changed, callers receive the same collection object as the previous
			// call.
			return pdcCache;
		}

		/// <summary>
		/// Depth-first: adds a descriptor for this table, then recurses into each of its relations,
		/// extending the name at every level so nested tables get distinct names.
		/// </summary>
		private void AddRelations(ArrayList pds, TableDescriptor tableDescriptor, string name, Attribute[] att)
		{
			pds.Add(new Design.GridTableDescriptorPropertyDescriptor(name, tableDescriptor, att));

			foreach (RelationDescriptor childTableDescriptor in tableDescriptor.Relations)
			{
				AddRelations(pds, childTableDescriptor.ChildTableDescriptor, name + childTableDescriptor.Name, att);
			}
		}

		/// <summary>
		/// Every descriptor, including the relation descriptors, is resolved against this control
		/// as owner.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
	    /// <summary>
	    /// Ends a pending edit on the current table when IsEditing is true. Otherwise it does
	    /// nothing.
	    /// </summary>
	    private void CheckBrowseMode()
		{
			if (IsEditing)
				CurrentTable.EndEdit();
		}
		#endregion

		/// <summary>
		/// Returns the page for the grid
		/// </summary>
		/// <returns>A Page reference.</returns>
		private Page GetPage()
		{
			// Walks up the naming containers only while Page is null, and returns the first Page
			// found. It returns null when no container in the chain has one.
			Page page = Page;
			for(Control c = NamingContainer;page == null && c != null;c=c.NamingContainer)
				page = c.Page;

			return page;
		}

		#region Events

		/// <summary>
		/// Occurs before updating a record in the bound DataSourceControl.
		/// </summary>
		[Category("Data")]
		[Description("Occurs before updating a record in the bound DataSourceControl. Good place to validate.")]
		public event GridDataSourceControlRowUpdateEventHandler DataSourceControlRowUpdating
		{
			// The data-source events use the same compare-exchange add/remove loop as the table
			// events.
			add
			{
				GridDataSourceControlRowUpdateEventHandler expected;
				GridDataSourceControlRowUpdateEventHandler handler = this.dataSourceControlRowUpdating;
				do
				{
					expected = handler;
					GridDataSourceControlRowUpdateEventHandler updated = (GridDataSourceControlRowUpdateEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowUpdateEventHandler>(ref this.dataSourceControlRowUpdating, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				GridDataSourceControlRowUpdateEventHandler expected;
				GridDataSourceControlRowUpdateEventHandler handler = this.dataSourceControlRowUpdating;
				do
				{
					expected = handler;
					GridDataSourceControlRowUpdateEventHandler updated = (GridDataSourceControlRowUpdateEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowUpdateEventHandler>(ref this.dataSourceControlRowUpdating, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Occurs after updating a record in the bound DataSourceControl.
		/// </summary>
		[Category("Data")]
		[Description("Occurs after updating a record in the bound DataSourceControl.")]
		public event GridDataSourceControlRowUpdatedEventHandler DataSourceControlRowUpdated
		{
			// Same pattern for the notification that follows an update.
			add
			{
				GridDataSourceControlRowUpdatedEventHandler expected;
				GridDataSourceControlRowUpdatedEventHandler handler = this.dataSourceControlRowUpdated;
				do
				{
					expected = handler;
					GridDataSourceControlRowUpdatedEventHandler updated = (GridDataSourceControlRowUpdatedEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowUpdatedEventHandler>(ref this.dataSourceControlRowUpdated, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				GridDataSourceControlRowUpdatedEventHandler expected;
				GridDataSourceControlRowUpdatedEventHandler handler = this.dataSourceControlRowUpdated;
				do
				{
					expected = handler;
					GridDataSourceControlRowUpdatedEventHandler updated = (GridDataSourceControlRowUpdatedEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowUpdatedEventHandler>(ref this.dataSourceControlRowUpdated, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Occurs before deleting a record in the bound DataSourceControl.
		/// </summary>
		[Category("Data")]
		[Description("Occurs before deleting a record in the bound DataSourceControl. Good place to validate.")]
		public event GridDataSourceControlRowDeleteEventHandler DataSourceControlRowDeleting
		{
			// Same pattern; these handlers are registered before a delete.
			add
			{
				GridDataSourceControlRowDeleteEventHandler expected;
				GridDataSourceControlRowDeleteEventHandler handler = this.dataSourceControlRowDeleting;
				do
				{
					expected = handler;
					GridDataSourceControlRowDeleteEventHandler updated = (GridDataSourceControlRowDeleteEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowDeleteEventHandler>(ref this.dataSourceControlRowDeleting, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				GridDataSourceControlRowDeleteEventHandler expected;
				GridDataSourceControlRowDeleteEventHandler handler = this.dataSourceControlRowDeleting;
				do
				{
					expected = handler;
					GridDataSourceControlRowDeleteEventHandler updated = (GridDataSourceControlRowDeleteEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowDeleteEventHandler>(ref this.dataSourceControlRowDeleting, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Occurs after deleting a record in the bound DataSourceControl.
		/// </summary>
		[Category("Data")]
		[Description("Occurs after deleting a record in the bound DataSourceControl.")]
		public event GridDataSourceControlRowDeletedEventHandler DataSourceControlRowDeleted
		{
			// Same pattern for the notification that follows a delete.
			add
			{
				GridDataSourceControlRowDeletedEventHandler expected;
				GridDataSourceControlRowDeletedEventHandler handler = this.dataSourceControlRowDeleted;
				do
				{
					expected = handler;
					GridDataSourceControlRowDeletedEventHandler updated = (GridDataSourceControlRowDeletedEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowDeletedEventHandler>(ref this.dataSourceControlRowDeleted, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				GridDataSourceControlRowDeletedEventHandler expected;
				GridDataSourceControlRowDeletedEventHandler handler = this.dataSourceControlRowDeleted;
				do
				{
					expected = handler;
					GridDataSourceControlRowDeletedEventHandler updated = (GridDataSourceControlRowDeletedEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowDeletedEventHandler>(ref this.dataSourceControlRowDeleted, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Occurs before adding a new record in the bound DataSourceControl.
		/// </summary>
		[Category("Data")]
		[Description("Occurs before adding a new record in the bound DataSourceControl. Good place to validate.")]
		public event GridDataSourceControlRowAddingEventHandler DataSourceControlRowAdding
		{
			// Same pattern; these handlers are registered before an insert.
			add
			{
				GridDataSourceControlRowAddingEventHandler expected;
				GridDataSourceControlRowAddingEventHandler handler = this.dataSourceControlRowAdding;
				do
				{
					expected = handler;
					GridDataSourceControlRowAddingEventHandler updated = (GridDataSourceControlRowAddingEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowAddingEventHandler>(ref this.dataSourceControlRowAdding, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				GridDataSourceControlRowAddingEventHandler expected;
				GridDataSourceControlRowAddingEventHandler handler = this.dataSourceControlRowAdding;
				do
				{
					expected = handler;
					GridDataSourceControlRowAddingEventHandler updated = (GridDataSourceControlRowAddingEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowAddingEventHandler>(ref this.dataSourceControlRowAdding, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		/// <summary>
		/// Occurs after adding a new record in the bound DataSourceControl.
		/// </summary>
		[Category("Data")]
		[Description("Occurs after adding a new record in the bound DataSourceControl.")]
		public event GridDataSourceControlRowAddedEventHandler DataSourceControlRowAdded
		{
			// Same pattern for the notification that follows an insert.
			add
			{
				GridDataSourceControlRowAddedEventHandler expected;
				GridDataSourceControlRowAddedEventHandler handler = this.dataSourceControlRowAdded;
				do
				{
					expected = handler;
					GridDataSourceControlRowAddedEventHandler updated = (GridDataSourceControlRowAddedEventHandler) Delegate.Combine(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowAddedEventHandler>(ref this.dataSourceControlRowAdded, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
			remove
			{
				GridDataSourceControlRowAddedEventHandler expected;
				GridDataSourceControlRowAddedEventHandler handler = this.dataSourceControlRowAdded;
				do
				{
					expected = handler;
					GridDataSourceControlRowAddedEventHandler updated = (GridDataSourceControlRowAddedEventHandler) Delegate.Remove(expected, value);
					handler = Interlocked.CompareExchange<GridDataSourceControlRowAddedEventHandler>(ref this.dataSourceControlRowAdded, updated, expected);
				}
				while(!ReferenceEquals(handler, expected));
			}
		}

		#endregion

		#region Event Handling Routines

		/// <summary>
		/// Raises the DataSourceControlRowUpdating event.
		/// </summary>
		/// <param name="e">A GridDataSourceControlRowUpdateEventArgs that contains the event data.</param>
		protected virtual void OnDataSourceControlRowUpdating(GridDataSourceControlRowUpdateEventArgs e)
		{
			// Unlike the table events, these raisers do not forward to tableEventsTarget; only
			// this control's subscribers are invoked.
			if (this.dataSourceControlRowUpdating != null)
			{
				this.dataSourceControlRowUpdating(this, e);
			}
		}


		/// <summary>
		/// Raises the DataSourceControlRowUpdated event.
		/// </summary>
		/// <param name="e">A GridDataSourceControlRowUpdatedEventArgs that contains the event data.</param>
		protected virtual void OnDataSourceControlRowUpdated(GridDataSourceControlRowUpdatedEventArgs e)
		{
			// Invokes subscribers once the update has happened, with the updated-row arguments.
			if (this.dataSourceControlRowUpdated != null)
			{
				this.dataSourceControlRowUpdated(this, e);
			}
		}


		/// <summary>
		/// Raises the DataSourceControlRowDeleting event.
		/// </summary>
		/// <param name="e">A GridDataSourceControlRowDeleteEventArgs that contains the event data.</param>
		protected virtual void OnDataSourceControlRowDeleting(GridDataSourceControlRowDeleteEventArgs e)
		{
			// Handlers run before the delete and receive the delete arguments. Whatever they set
			// on e is left for the caller to read.
			if (this.dataSourceControlRowDeleting != null)
			{
				this.dataSourceControlRowDeleting(this, e);
			}
		}


		/// <summary>
		/// Raises the DataSourceControlRowDeleted event.
		/// </summary>
		/// <param name="e">A GridDataSourceControlRowDeletedEventArgs that contains the event data.</param>
		protected virtual void OnDataSourceControlRowDeleted(GridDataSourceControlRowDeletedEventArgs e)
		{
			// Invokes subscribers after the delete. With no subscribers, nothing happens.
			if (this.dataSourceControlRowDeleted != null)
			{
				this.dataSourceControlRowDeleted(this, e);
			}
		}


		/// <summary>
		/// Raises the DataSourceControlRowAdding event.
		/// </summary>
		/// <param name="e">A GridDataSourceControlRowAddingEventArgs that contains the event data.</param>
		protected virtual void OnDataSourceControlRowAdding(GridDataSourceControlRowAddingEventArgs e)
		{
			// Handlers run before the insert and receive the adding arguments. Whatever they set
			// on e is left for the caller to read.
			if (this.dataSourceControlRowAdding != null)
			{
				this.dataSourceControlRowAdding(this, e);
			}
		}
		#endregion
	}
}
