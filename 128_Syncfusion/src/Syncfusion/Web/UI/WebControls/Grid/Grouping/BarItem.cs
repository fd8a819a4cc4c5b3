namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	using System.Drawing.Design;

	using System.Web.UI;
    using System.Web.UI.WebControls;

	using System.ComponentModel;
	using Syncfusion.Collections.Web;

	///<summary>
	/// <para>A BarItem is the base class for all bar items displayed in a GridGroupingControl.
	/// The ButtonBarItem derived based bar items provide the ability to display a
	/// button that can be clicked by the user to invoke operations on a GridGroupingControl.</para>
	/// </summary>
	public class BarItem : IStateManager
	{
		#region Member variables

		// The BarItemCollection that owns this Bar.
		private BarItemCollection owner;
		// State bag used to store custom state of the base class.
		private StateBag stateBag;
		// True if view state tracking is on.
		private bool marked;

		#endregion

		///<summary>
		/// <para>Initializes a new instance of the BarItem class.</para>
		/// </summary>
		protected BarItem()
		{
			stateBag = new StateBag();

			// Tracking starts in the constructor, so every setting changed after creation is saved
			// in view state.
			TrackViewState();
		}

		[Description("Specifies whether or not the BarItem should be shown in the Bar."),
			DefaultValue(true),
			Bindable(true)]
		public bool Visible
		{
			get
			{
				object value = ViewState ["Visible"];
				if (value == null) 
					return true; 
				else
					return (bool)value;
			}
			set
			{
				// Only false is stored; setting true removes the key so the item falls back to
				// visible.
				if (value) 
					ViewState.Remove("Visible"); 
				else
					ViewState ["Visible"] = value;
			} 
		}

		/// <summary>
		/// Gets a reference to the BarItemCollection that owns this BarItem 
		/// instance.
		/// </summary>
		[
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable( false ),	
		Description("Returns the collection that owns a BarItem derived object.")]
		public BarItemCollection Owner
		{
			get
			{
				return owner;
			}
		}

		#region Protected Properties
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this.IsTrackingViewState;
			}
		}

		/// <summary>
		/// Gets the <see cref="StateBag"/> that stores the state of the 
		/// base class.
		///</summary>
		protected StateBag ViewState
		{
			get
			{
				return stateBag;
			}
		}

		protected bool IsTrackingViewState
		{
			get
			{
				return marked;
			}
		}

		#endregion

		/// <summary>
		/// Copies visibility only; source must not be null.
		/// </summary>
		public virtual void Copy(BarItem source)
		{
			Visible = source.Visible;
		}

		#region Protected Methods

		void IStateManager.LoadViewState( object savedState )
		{
			LoadViewState( savedState );
		}

		object IStateManager.SaveViewState()
		{
			return SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			TrackViewState();
		}

		protected virtual void LoadViewState( object savedState )
		{
			if ( savedState != null )
			{
				((IStateManager)ViewState).LoadViewState( savedState );			
			}
		}

		protected virtual object SaveViewState()
		{
			return ((IStateManager)ViewState).SaveViewState();
		}

		protected virtual void TrackViewState()
		{
			marked = true;
			((IStateManager)ViewState).TrackViewState();			
		}

		#endregion

		#region Internal Host Useful Methods

		internal void SetOwner( BarItemCollection owner )
		{
			this.owner = owner;
		}	
	
		#endregion
	}
}
