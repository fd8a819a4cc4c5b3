/*
 * Holds the items of one Bar and keeps each item's Owner pointing at this collection while it is a
 * member, clearing it when the item is removed. Anything that is not a BarItem is rejected when
 * added. GetItemType turns a ButtonBarItem into the string "ButtonBarItem", and CreateItem accepts
 * that same string to build a new ButtonBarItem, so the two strings must stay identical.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	using System;
	using System.Drawing.Design;

	using Syncfusion.Collections.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Syncfusion.Windows.Forms.Design;

	using System.ComponentModel;

	///<summary>
	/// <para>See BarItemCollection class for documentation.</para>
	/// </summary>
	[CollectionItemTypes( typeof( ButtonBarItem ) )]
	public class BarItemCollection : Collection
	{
		private Bar owner;

		#region Constructors and Initialization

		public BarItemCollection( Bar owner ) : base()
		{
			this.owner = owner;
		}

		/// <summary>
		/// No owner is stored here, so Owner returns null for collections built through this
		/// constructor.
		/// </summary>
		protected BarItemCollection() : base()
		{
		}

		#endregion

		#region Public Properties and Methods

		/// <summary>
		/// Gets a <see cref="Bar"/> derived object to which the bar item collection 
		/// belongs.
		/// </summary>
		[Description("Returns a Bar derived object to which the bar item collection belongs.")]
		public Bar Owner
		{
			get
			{
				return owner;
			}
		}


		#endregion

		#region Internal Methods
		
		/// <summary>
		/// Runs when an item joins the collection. A non-BarItem throws before SetOwner or the base
		/// handler runs, so a rejected object is left untouched.
		/// </summary>
		protected override void AddHandlers( object item )
		{
			BarItem barItem = item as BarItem;
			
			if ( barItem == null )
			{
                throw new ArgumentException("BarItemCollection can only take items of type BarItem.", "item");
			}

			barItem.SetOwner( this );
			
			base.AddHandlers( item );
		}
		
		protected override void ReleaseHandler( object item )
		{
			BarItem barItem = item as BarItem;

			barItem.SetOwner( null );

			base.ReleaseHandler( item );
		}

		protected override string GetItemType( object item )
		{
			if ( item is ButtonBarItem )
			{
				return "ButtonBarItem"; 
			}
			else 
			{
                throw new NotSupportedException("A baritem type other than ButtonBarItem or StatusBarSection was found.");
			}
		}

		protected override object CreateItem( string itemType )
		{
			BarItem item = null;
			
			if ( itemType == "ButtonBarItem" )
			{
				item = Activator.CreateInstance( typeof(ButtonBarItem) ) as BarItem;
			}
			
			item.SetOwner ( this );
			
			return item;
		}
		#endregion
	}
}
