namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	using System.Drawing.Design;
	
	using Syncfusion.Windows.Forms.Design;
	using System.Web.UI;
    using System.Web.UI.WebControls;

	using System.ComponentModel;
	using Syncfusion.Collections.Web;

	///<summary>
	/// <para>A Bar is a unit of display that contains BarItems displayed either above, below,
	///or within the display area of a GridGroupingControl. The ButtonBar bar type provides the
	/// ability to display buttons that can be clicked by the user to invoke operations
	/// on a GridGroupingControl.</para>
	/// </summary>
	public class Bar : IStateManager
	{
		protected BarItemCollection barItemCollection;

		#region Private Member variables

		// The BarCollection that owns this Bar.
		private BarCollection owner;
		// State bag used to store custom state of the base class.
		private StateBag stateBag;
		// True if view state tracking is on.
		private bool marked;
        /// <summary>
        /// Stores the Bar CSS property information that is rendered on the client. It also tatkes the additional custom
        /// attributes that entered in the BarStyle Dialog Box.
        /// </summary>
        private TableItemStyle style;
		#endregion

		#region Constructors and Initialization

		/// <summary>
		/// Used internally to create a Bar derived object.
		/// </summary>
		internal Bar()
		{
			// The item collection must exist before TrackViewState runs, since tracking is passed
			// on to it.
			barItemCollection = CreateItemCollection();
			stateBag = new StateBag();

			TrackViewState();			
		}

		#endregion

		#region Public Properties and Methods

		/// <summary>
		/// Gets a collection of BarItem derived members that get rendered within the Bar.
		/// </summary>
		[
		Editor( typeof( Syncfusion.Web.UI.WebControls.Grid.Grouping.Design.BarItemCollectionEditor ), typeof( UITypeEditor ) ),
		Description("Returns the collection of BarItems within the bar."),
	    PersistenceMode(PersistenceMode.InnerProperty)]
		public BarItemCollection BarItems
		{
			get
			{
				return barItemCollection;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the bar should be rendered when the 
		/// grouping control is drawn.
		/// </summary>
		[Description("Specifies whether or not the Bar should be shown."),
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
				// Only false is stored; true removes the key and falls back to the default, which
				// keeps the saved state small.
				if (value) 
					ViewState.Remove("Visible"); 
				else
					ViewState ["Visible"] = value;
			} 
		}

		/// <summary>
		/// Gets a reference to the BarCollection that owns this Bar instance.
		/// </summary>
		[
		EditorBrowsable( EditorBrowsableState.Never ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),	
		Browsable( false ),	
		Description("Returns a reference to the collection that owns the Bar.")]
		public BarCollection Owner
		{
			get
			{
				return owner;
			}
		}

		#region Publicly implemented methods


        /// <summary>
        /// Gets the <see cref="TableItemStyle"/> instance that represents the 
        /// display style for the bar.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty),
        Description("Specifies the CSS style for the bar when it gets rendered.")
        ]
        public TableItemStyle Style
        {
            get
            {
                if (style == null)
                {
                    style = CreateStyle();
                }

                return style;
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this.IsTrackingViewState;
            }
        }

        internal TableItemStyle StyleInternal
        {
            get
            {
                return this.style;
            }
            set
            {
                this.style = value;
            }
        }

        protected StateBag ViewState
        {
            get
            {
                return this.stateBag;
            }
        }

        protected bool IsTrackingViewState
        {
            get
            {
                return this.marked;
            }
        }

        /// <summary>
        /// Copies style and visibility only; the bar items are not copied.
        /// </summary>
        public virtual void Copy(Bar source)
        {
            if (source != null)
            {
                // Create a new style from the source, but copy the properties in the style.
                // Style's properties are readonly by default.
                style = CreateStyle();
                style.CopyFrom(source.Style);
                this.Visible = source.Visible;
            }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            LoadViewState(savedState);
        }

        object IStateManager.SaveViewState()
        {
            return SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            TrackViewState();
        }        

        #endregion

        #endregion		

		#region Internal Host Useful Methods

		internal void SetOwner( BarCollection owner )
		{
			this.owner = owner;
		}		
		
		internal TableItemStyle CreateStyle()
		{
			TableItemStyle style = new TableItemStyle();

			// A style made after tracking began must track too, or changes to it would not be
			// saved.
			if ( IsTrackingViewState )
			{
				((IStateManager)style).TrackViewState();
			}

			return style;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Used internally to instantiate a new BarItemCollection.
		/// </summary>
		/// <returns>
		/// A value that represents a new BarItemCollection object.
		/// </returns>
		protected virtual BarItemCollection CreateItemCollection()
		{
			return new BarItemCollection(this);
		}

		protected virtual void LoadViewState( object savedState )
		{
			if ( savedState != null )
			{
				// The array order here must match SaveViewState: own state, items, then style.
				object[] bag = (object[])savedState;

				if ( bag[0] != null )
				{
					( (IStateManager)stateBag ).LoadViewState( bag[0] );
				}
				if ( bag[1] != null )
				{
					( (IStateManager)barItemCollection ).LoadViewState( bag[1] );
				}
				if (bag[ 2 ] != null )
				{
					((IStateManager)Style).LoadViewState( bag[2] );
				}
			}
		}

		protected virtual object SaveViewState()
		{
			object baseState = ((IStateManager)stateBag).SaveViewState();
			object itemsState = ((IStateManager)barItemCollection).SaveViewState();
			
			object styleState = null;
			if ( style != null )
			{
				styleState = ((IStateManager)style).SaveViewState();
			}
			
			// Returns null when nothing changed so no empty array is saved.
			if ( baseState == null && itemsState == null && styleState == null )
			{
				return null;
			}
			else
			{
				return new object[]{baseState, 
									   itemsState,									   
									   styleState
								   };
			}
		}

		protected virtual void TrackViewState()
		{
			marked = true;
			
			((IStateManager)ViewState).TrackViewState();
			((IStateManager)barItemCollection).TrackViewState();

			if ( style != null )
			{
				((IStateManager)style).TrackViewState();
			}
		}
	
		#endregion
	}
}
