/*
 * Persists the list through ASP.NET view state by saving each element's type name and, for
 * elements that implement IStateManager, their own saved state. LoadViewState clears the list and
 * rebuilds it in order by creating each element from its type name and replaying its state. After
 * TrackViewState runs, the marked flag makes existing elements track view state, and so does every
 * element that later passes through AddHandlers. Base list events are suspended while reloading
 * and resumed in a finally block.
 */
using System;
using System.Web.UI;

namespace Syncfusion.Collections.Web
{
	public class Collection : ArrayListExt, IStateManager
	{
		#region IStateManager Members
		bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get
			{
				return this.marked;
			}
		}

		void System.Web.UI.IStateManager.LoadViewState(object savedState)
		{
			if(savedState != null)
			{
				// The saved state is a two-slot array: slot 0 holds the type names and slot 1
				// holds the per-element states, in the order SaveViewState wrote them.
				object[] items = (object[])((object[])savedState)[0];
				object[] states = (object[])((object[])savedState)[1];

				base.SuspendEvents();
				try
				{
					int count = states.Length;
					this.Clear();
					for(int i=0;i<count;i++)
					{
						object item = this.CreateItem((string)items[i]);
						#region saving the data to the objects
						
						/////// by default if the coll is marked
						/////// put the objects into the marked state
						if(this.marked && item is IStateManager)
						{
							((IStateManager)item).TrackViewState();
						}


						/////// restore the data for the object
						if(states[i] != null && item is IStateManager)
						{
							((IStateManager)item).LoadViewState(states[i]);
						}
						#endregion
						this.Add(item);
					}
				}
				finally
				{
					base.ResumeEvents(true);
				}
			}
		}

		object System.Web.UI.IStateManager.SaveViewState()
		{
			object[] states = new object[this.Count];
			object[] items = new object[this.Count];
			for(int i=0;i<this.Count;i++)
			{
				if(this[i] is IStateManager)
				{
					states[i] = ((IStateManager)this[i]).SaveViewState();
				}
				items[i] = this.GetItemType(this[i]);
			}

			return new object[2]{items, states};
		}

		void System.Web.UI.IStateManager.TrackViewState()
		{
			this.marked = true;
			int count = this.Count;
			for(int i=0;i<count;i++)
				if(this[i] is IStateManager)
					((IStateManager)this[i]).TrackViewState();
		}

		#endregion

		protected override void AddHandlers(object item)
		{
			if(((IStateManager)this).IsTrackingViewState)
			{
				((IStateManager)item).TrackViewState();
			}

			base.AddHandlers (item);
		}
		
		protected virtual object CreateItem(string itemType)
		{
			// Type.GetType must resolve the stored name, and Activator.CreateInstance(Type) needs
			// a public parameterless constructor on that type.
			return Activator.CreateInstance(Type.GetType(itemType));
		}
		
		protected virtual string GetItemType(object item)
		{
			return item.GetType().ToString();
		}

		#region Overrides & TrackViewState
		private bool marked = false;
		#endregion
		
	}
}
