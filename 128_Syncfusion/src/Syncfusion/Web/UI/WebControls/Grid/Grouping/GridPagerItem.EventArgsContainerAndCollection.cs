/*
 * Supplies the event argument types that carry pager commands and row counts, the container that
 * wraps each pager item's commands, and the view-state-managed list of pager items. A command
 * raised inside a GridPagerItemContainer is rewrapped as GridPagerCommandEventArgs, with that
 * container as Item, and bubbled on to GridPager. The collection recreates items from view state
 * by their known-type index and ties each inserted item to its GridPager. It raises FieldsChanged
 * when items are added, removed or cleared, or when an item reports a change.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Carries a command together with the pager item and the control that raised it. The command
    /// name and argument are copied from the original arguments.
    /// </summary>
    public class GridPagerItemEventArgs : CommandEventArgs
    {
        object _commandSource;
        GridPagerItem _item;

        public GridPagerItemEventArgs(GridPagerItem item, object commandSource, CommandEventArgs originalArgs) :
            base(originalArgs)
        {
            _item = item;
            _commandSource = commandSource;
        }
        public object CommandSource
        {
            get { return _commandSource; }
        }
        public GridPagerItem PagerItem
        {
            get { return _item; }
        }
    }
    /// <summary>
    /// Built by GridPagerItemContainer for each command bubbling out of it. GridPager.OnBubbleEvent
    /// reads Item to find the pager item that handles the command.
    /// </summary>
    public class GridPagerCommandEventArgs : CommandEventArgs
    {
        private object commandSource;
        private GridPagerItemContainer item;

        public GridPagerCommandEventArgs(GridPagerItemContainer item, object commandSource, CommandEventArgs originalArgs) :
            base(originalArgs)
        {
            this.item = item;
            this.commandSource = commandSource;
        }
        public object CommandSource
        {
            get { return commandSource; }
        }
        public GridPagerItemContainer Item
        {
            get { return item; }
        }
    }
    /// <summary>
    /// Reports paging state from the container. GridPager.OnTotalRowCountAvailable copies all three
    /// values, and the designer passes a count of 101 to draw sample pages.
    /// </summary>
    public class GridPagerEventArgs : EventArgs
    {
        int _maximumRows;
        int _startRowIndex;
        int _totalRowCount;

        public GridPagerEventArgs(int startRowIndex, int maximumRows, int totalRowCount)
        {
            _startRowIndex = startRowIndex;
            _maximumRows = maximumRows;
            _totalRowCount = totalRowCount;
        }
        public int MaximumRows
        {
            get { return _maximumRows; }
        }
        public int StartRowIndex
        {
            get { return _startRowIndex; }
        }
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
    }
    public class GridPagerOnDemandTotalRowCountArgs : System.EventArgs
    {
        int _totalRowCount;

        public int TotalRowCount
        {
            get { return _totalRowCount; }
            set { _totalRowCount = value; }
        }
    }
    /// <summary>
    /// PagedRows and MaximumRows are fixed at construction. PagedDataSource is the only settable
    /// member and starts null.
    /// </summary>
    public class GridPagerOnDemandDataSourceLoadArgs : System.EventArgs
    {
        object _pagedDataSource;
        int _pagedRows;
        int _maximumRows;

        public GridPagerOnDemandDataSourceLoadArgs(int pagedRows, int maximumRows)
        {
            _pagedRows = pagedRows;
            _maximumRows = maximumRows;
        }
        public int PagedRows
        {
            get { return _pagedRows; }
        }
        public int MaximumRows
        {
            get { return _maximumRows; }
        }
        public object PagedDataSource
        {
            get { return _pagedDataSource; }
            set { _pagedDataSource = value; }
        }
    }
    /// <summary>
    /// Passed to GridPager.OnGridPagerItemClick, which invokes the GridPagerItemClick subscribers
    /// with it.
    /// </summary>
    public class GridPagerClickEventArgs : EventArgs
    {
        int _maximumRows;
        string _commandName;
        int _startRowIndex;
        int _totalRowCount;
        public GridPagerClickEventArgs(int startRowIndex, int maximumRows, int totalRowCount, string commandName)
        {
            _startRowIndex = startRowIndex;
            _maximumRows = maximumRows;
            _totalRowCount = totalRowCount;
            _commandName = commandName;
        }
        public int MaximumRows
        {
            get { return _maximumRows; }
        }
        public string CommandName
        {
            get { return _commandName; }
        }
        public int StartRowIndex
        {
            get { return _startRowIndex; }
        }
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
    }

    /// <summary>
    /// Holds one pager item's controls. GridPager creates one per item and passes it to that item's
    /// PopulateGridPagers.
    /// </summary>
    public class GridPagerItemContainer : Control, INamingContainer
    {
        GridPagerItem _gridPagerItem;
        GridPager _gridPager;

        public GridPagerItemContainer(GridPagerItem gridPagerItem, GridPager gridPager)
        {
            _gridPagerItem = gridPagerItem;
            _gridPager = gridPager;
        }
        public GridPagerItem PagerItem
        {
            get { return _gridPagerItem; }
        }
        public GridPager Pager
        {
            get { return _gridPager; }
        }

        public override void DataBind()
        {
            // Child controls are ensured after base binding, so the item can add controls right
            // after DataBind.
            base.DataBind();
            EnsureChildControls();
        }
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            // Any command event, including one already wrapped, is rewrapped with this container
            // as Item and re-raised. Returning true stops the original event from bubbling
            // further.
            if(args is CommandEventArgs)
            {
                GridPagerCommandEventArgs e = new GridPagerCommandEventArgs(this, source, (CommandEventArgs) args);
                RaiseBubbleEvent(this, e);
                return true;
            }
            return false;
        }
    }
    public class GridPagerItemCollection : StateManagedCollection
	{
	    /// <summary>
	    /// Order matters: a type's index in this array is the index CreateKnownType receives when
	    /// items are rebuilt from view state.
	    /// </summary>
	    static readonly Type[] knownTypes;
	    GridPager _gridPager;

	    static GridPagerItemCollection()
		{
		    knownTypes = new Type[]	{
			    typeof(NextPreviousGridPagerItem),
			    typeof(NumericGridPagerItem),
                typeof(EditUpdateGridPagerItem)
		    };
		}
	    public GridPagerItemCollection(GridPager gridPager) 
        {
            _gridPager = gridPager;
        }

        public event EventHandler FieldsChanged;
        
        [System.ComponentModel.Browsable(false)]
	    public GridPagerItem this[int index]
	    {
	        get
	        {
	            // Walks the enumeration to the requested position. An index out of range, negative
	            // ones included, gives null rather than throwing.
	            int count = 0;
                GridPagerItem gridpagerItem = null;
	            IEnumerator enumerator = this.GetEnumerator();
	            while (enumerator.MoveNext())
	            {
	                if (count == index)
                    {
                        gridpagerItem = enumerator.Current as GridPagerItem;
                        break;
                    }
                    count++;
	            }
                return gridpagerItem;
	        }
	    }

        public void Add(GridPagerItem item)
	    {
	        ((IList) this).Add(item);
	    }

        /// <summary>
        /// Adds the same item objects, not copies, to a new collection. Each insert calls
        /// SetGridPager, so the items are then tied to the given pager.
        /// </summary>
        public GridPagerItemCollection CloneItems(GridPager gridPager)
        {
            GridPagerItemCollection items = new GridPagerItemCollection(gridPager);
            foreach (GridPagerItem current in this)
            {
                items.Add(current);
            }
            return items;
        }

	    public bool Contains(GridPagerItem item)
	    {
	        return ((IList) this).Contains(item);
	    }
	    public void CopyTo(GridPagerItem[] array, int index)
		{
            ((ICollection) this).CopyTo(array, index);
		}
	    public int IndexOf(GridPagerItem item)
	    {
	        return ((IList) this).IndexOf(item);
	    }
	    public void Insert(int index, GridPagerItem item)
	    {
	        ((IList) this).Insert(index, item);
	    }
	    public void Remove(GridPagerItem item)
	    {
	        ((IList) this).Remove(item);
	    }
	    public void RemoveAt(int index)
	    {
	        ((IList) this).RemoveAt(index);
	    }

        /// <summary>
        /// Recreates the item for the given index of the known types when view state is loaded.
        /// Any other index throws.
        /// </summary>
        protected override object CreateKnownType(int index)
	    {
	        switch (index)
	        {
	            case 0:
	                return new NextPreviousGridPagerItem();
	            case 1:
	                return new NumericGridPagerItem();
	            case 2:
	                return new EditUpdateGridPagerItem();
	            default:
	                throw new ArgumentOutOfRangeException("index");
	        }
	    }
        protected override Type[] GetKnownTypes()
        {
            return knownTypes;
        }
	    protected override void OnClearComplete()
	    {
	        OnFieldsChanged();
	    }
	    /// <summary>
	    /// OnValidate has already rejected anything that is not a GridPagerItem. Subscribing to
	    /// ItemChanged makes a change inside one item raise FieldsChanged for the whole collection.
	    /// </summary>
	    protected override void OnInsertComplete(int index, object value)
        {
            GridPagerItem dcf = value as GridPagerItem;
            if (dcf != null)
            {
                dcf.ItemChanged += new EventHandler(OnFieldsChanged);
            }
            dcf.SetGridPager(this._gridPager);
            OnFieldsChanged();
        }
        /// <summary>
        /// Removing with a new delegate works because delegate removal matches on target and
        /// method.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            GridPagerItem dcf = value as GridPagerItem;
            if (dcf != null)
            {
                dcf.ItemChanged -= new EventHandler(OnFieldsChanged);
            }
            OnFieldsChanged();
        }

	    /// <summary>
	    /// Rejects any value that is not a GridPagerItem, with a message taken from the owning
	    /// pager's Localization.
	    /// </summary>
	    protected override void OnValidate(object value)
	    {
	        base.OnValidate(value);
	        if (!(value is GridPagerItem))
	        {
                throw new ArgumentException(_gridPager.Localization.GridPagerItemException);
            }
        }
	    /// <summary>
	    /// Called by the base collection when it is marked dirty, so each item saves its full state
	    /// on the next view state save.
	    /// </summary>
	    protected override void SetDirtyObject(object o)
        {
            ((GridPagerItem) o).SetDirty();
        }

        void OnFieldsChanged(object sender, EventArgs args)
        {
            OnFieldsChanged();
        }
        /// <summary>
        /// GridPager subscribes to this event in its PagerItems getter.
        /// </summary>
        void OnFieldsChanged()
        {
            if (FieldsChanged != null)
            {
                FieldsChanged(this, EventArgs.Empty);
            }
        }
	}
}
