namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	using System;
	using System.Drawing.Design;

	using Syncfusion.Collections.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Windows.Forms.Design;

	using System.ComponentModel;
	using Syncfusion.Windows.Forms.Design;
	///<summary>
	/// <para>See BarCollection class for documentation.</para>
	/// </summary>
	public class BarCollection : Collection
	{
		// The GridGroupingControl that owns this collection.
		private GridGroupingControl owner;
		private GridLocalizationStrings localizedstring;

        /// <summary>
        /// Used internally to build a BarCollection object.
        /// </summary>
        /// <param name="owner">
        /// A value that identifies the GridGroupingControl control to which the 
        /// bar collection belongs.
        /// </param>
		protected BarCollection(GridGroupingControl owner)
		{
			this.owner = owner;
		}

		#region Public Properties and Methods

		/// <summary>
		/// Gets the <see cref="GridGroupingControl"/> control to which 
		/// the bar collection belongs.
		/// </summary>
		[Description("Returns the GridGroupingControl control to which the bar collection belongs.")]
		public GridGroupingControl Owner
		{
			get
			{
				return owner;
			}
		}

		#endregion

		#region Internal Methods
		
		/// <summary>
		/// Throws on anything that is not a Bar, then makes the bar point back to this collection.
		/// </summary>
		protected override void AddHandlers( object item )
		{
			Bar bar = item as Bar;
			
			if ( bar == null )
			{
				throw new ArgumentException( owner.TableDescriptor.Localization.BarItemCollectionException, "item" );
			}
				
			bar.SetOwner( this );
			
			base.AddHandlers( item );
		}
		
		protected override void ReleaseHandler( object item )
		{
			Bar bar = item as Bar;
			
			// Sets owner to null on the removed bar so it no longer refers to this collection.
			bar.SetOwner( null );

			base.ReleaseHandler( item );
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Used internally to instantiate a new bar.
		/// </summary>
		/// <param name="itemType">
		/// A value that identifies the bar type that needs to be instantiated.
		/// </param>
		/// <returns>
		/// A value that represents the Bar derived type that the item type 
		/// maps to.
		/// </returns>
		protected override object CreateItem( string itemType )
		{
			// Items created here, as when state is restored, are always plain ButtonBar, whatever
			// itemType says.
			object item = Activator.CreateInstance( typeof(ButtonBar) ) as Bar;

			( ( Bar ) item ).SetOwner ( this );
			
			return item;
		}

		#endregion
	}
}
