/*
 * Base for pager items whose settings live in their own StateBag, exposed to the page lifecycle
 * through IStateManager. The owning GridPager is attached with SetGridPager. Subclasses render
 * into a container in PopulateGridPagers and react to commands in HandleEvent. Setters raise
 * ItemChanged so the owner can respond. CloneFiled builds a copy through the subclass factory and
 * then InitializeOn.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	public abstract class GridPagerItem : IStateManager
	{
		private GridPager _gridPager;
		private bool _trackViewState;
		private StateBag _stateBag;

		internal event EventHandler ItemChanged;

		public GridPagerItem()
		{
			_stateBag = new StateBag();
		}

		public GridPager Pager
		{
			get { return _gridPager; }
		}

		public bool IsTrackingViewState
		{
			get { return _trackViewState; }
		}

		public bool Visible
		{
			get { 
				object o = ViewState["Visible"];
				if (o == null)
					return true;
				else
					return (bool) o;
			}
			set
			{
				// Stores the value and raises ItemChanged only when it differs. Assigning true to
				// an unset item therefore stores nothing.
				if (value != this.Visible)
				{
					ViewState["Visible"] = value;
					OnItemChanged();
				}
			}
		}

		protected StateBag ViewState
		{
			get { return _stateBag; }
		}

		public abstract void HandleEvent(CommandEventArgs args);

		public abstract void PopulateGridPagers(GridPagerItemContainer container, int startRowIndex, int maximumRows, int totalRowCount, int fieldIndex);

		void IStateManager.LoadViewState(object state)
		{
			this.LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return this.SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
		}

		internal void SetGridPager(GridPager gridPager)
		{
			_gridPager = gridPager;
		}

		/// <summary>
		/// Marks every entry in the bag dirty, so all of them are written by the next
		/// SaveViewState.
		/// </summary>
		internal void SetDirty()
		{
			_stateBag.SetDirty(true);
		}

		protected internal GridPagerItem CloneFiled()
		{
			GridPagerItem item = CreatePagerItem();
			InitializeOn(item);
			return item;
		}

		protected abstract GridPagerItem CreatePagerItem();

		protected virtual void InitializeOn(GridPagerItem other)
		{
			other.Visible = this.Visible;
		}

		protected virtual void TrackViewState()
		{
			_trackViewState = true;
			((IStateManager) ViewState).TrackViewState();
		}

		protected virtual void LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				// Expects the one-element array built by SaveViewState. A null first slot leaves
				// the bag untouched.
				object[] stateArray = (object[]) savedState;
				if (stateArray[0] != null)
					((IStateManager) ViewState).LoadViewState(stateArray[0]);
			}
		}

		protected virtual object SaveViewState()
		{

			// Returns null instead of a wrapper when the bag has nothing to save, so an unchanged
			// item adds nothing to view state.
			object state = ((IStateManager) ViewState).SaveViewState();

			if (state != null)
				return new object[] {state};

			return null;
		}

		protected virtual void OnItemChanged()
		{
			if (this.ItemChanged != null)
				this.ItemChanged(this, EventArgs.Empty);
		}
	}
}
