using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Globalization;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Defines the TemplateGridPagerItem class.
    /// </summary>
    public class TemplateGridPagerItem : GridPagerItem
    {
        private static readonly object EventPagerCommand;
        private int _maximumRows;
        private int _startRowIndex;
        private int _totalRowCount;
        private ITemplate _pagerTemplate;
        private EventHandlerList _events;

        /// <summary>
        /// This method used to get PagerTemplate.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(PagerITemplate))]
        public ITemplate PagerTemplate
        {
            get
            {
                return _pagerTemplate;
            }
            set
            {
                _pagerTemplate = value;
                this.OnItemChanged();
            }
        }

        /// <summary>
        /// This method used to get EventHandlerList.
        /// </summary>
        private EventHandlerList Events
        {
            get
            {
                if (_events == null)
                {
                    _events = new EventHandlerList();
                }
                return _events;
            }
        }

        static TemplateGridPagerItem()
        {
            EventPagerCommand = new object();
        }

        /// <summary>
        /// Instance for TemplateGridPagerItem.
        /// </summary>
        public TemplateGridPagerItem()
        {
        }

        /// <summary>
        /// This event is raised when a GridPagerItem
        /// is clicked.
        /// </summary>
        /// <param name="args">the args.</param>
        public override void HandleEvent(CommandEventArgs args)
        {
            // The handler receives the current paging values. It may change StartRowIndex and
            // MaximumRows to choose the target page.
            GridPagerEventArgs pagerHandle = new GridPagerEventArgs(_startRowIndex, _maximumRows, _totalRowCount);
            OnGridPagerCommand(pagerHandle);
            // A StartRowIndex of -1 tells the pager to leave paging as it is.
            if (pagerHandle.StartRowIndex != -1)
            {
                Pager.SetPagingParameters(pagerHandle.StartRowIndex, pagerHandle.MaximumRows, true);
            }
        }

        /// <summary>
        /// This method used to populate pager.
        /// </summary>
        /// <param name="container">the ontainer.</param>
        /// <param name="startRowIndex">start row index.</param>
        /// <param name="maximumRows">maximum rows.</param>
        /// <param name="totalRowCount">total rowe count.</param>
        /// <param name="fieldIndex">filed index.</param>
        public override void PopulateGridPagers(GridPagerItemContainer container, int startRowIndex, int maximumRows, int totalRowCount, int fieldIndex)
        {
            _startRowIndex = startRowIndex;
            _maximumRows = maximumRows;
            _totalRowCount = totalRowCount;
            if (_pagerTemplate != null)
            {
                // The template is instantiated into the pager itself, not into the container that
                // was passed in. A null template renders nothing.
                PagerTemplate.InstantiateIn(Pager);
            }
        }

        /// <summary>
        /// This method used to initial other.
        /// </summary>
        /// <param name="other">other item.</param>
        protected override void InitializeOn(GridPagerItem other)
        {
            ((TemplateGridPagerItem)other).PagerTemplate = this.PagerTemplate;
            // Only the template reference is copied, so both items share the same ITemplate
            // instance.
            base.InitializeOn(other);
        }

        /// <summary>
        /// This method used to create pager item.
        /// </summary>
        /// <returns>GridPagerITem object.</returns>
        protected override GridPagerItem CreatePagerItem()
        {
            return new TemplateGridPagerItem();
        }

        /// <summary>
        /// This method used to handle on grid pager commanding.
        /// method raise the event corresponds eventhandler passing argument .
        /// </summary>
        /// <param name="args">the argument.</param>
        protected virtual void OnGridPagerCommand(GridPagerEventArgs args)
        {
            // Handlers are looked up by the static EventPagerCommand key. Because that object is
            // created once per type, every instance uses the same key.
            EventHandler<GridPagerEventArgs> handler = (EventHandler<GridPagerEventArgs>)Events[EventPagerCommand];
            if (handler == null)
            {
                // A click with no registered handler throws an exception instead of being silently
                // ignored.
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Couldnot find PagerCommand"));
            }
            handler.Invoke(this, args);
        }
    }
}
