/*
 * Holds the bars of a GridGroupingControl and mirrors its single NavigatorBar and single PagerBar
 * into the owner's NavigatorBar and PagerBar properties. Adding a second bar of either kind throws
 * while the first is still registered. Removing one clears the owner's property, so another bar of
 * that kind can be added afterwards.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	using System;
	using System.Drawing.Design;

	using Syncfusion.Windows.Forms.Design;
	using System.Web.UI;
    using System.Web.UI.WebControls;


	///<summary>
	/// <para>See ButtonBarCollection class for documentation.</para>
	/// </summary>
	[
	CollectionItemTypes( typeof( ButtonBar ) ),
	CollectionItemTypes( typeof( PagerBar ) ),
	CollectionItemTypes( typeof( NavigatorBar ) )
	]
	public class ButtonBarCollection : BarCollection
	{
		#region Constructors and Initialization

		internal ButtonBarCollection( GridGroupingControl owner ) : base( owner )
		{
		}

		#endregion

		#region Internal Methods
		
		/// <summary>
		/// Both checks run before base.AddHandlers, so a rejected bar is never given this
		/// collection as its owner.
		/// </summary>
		protected override void AddHandlers( object item )
		{
			if ( item is NavigatorBar )
			{
				if ( Owner.NavigatorBar != null )
				{
					throw new ArgumentException( Owner.TableDescriptor.Localization.NavigatorBarException, "item" );
				}
				Owner.NavigatorBar = item as NavigatorBar;
			}

			if ( item is PagerBar )
			{
				if ( Owner.PagerBar != null )
				{
					throw new ArgumentException( Owner.TableDescriptor.Localization.PagerBarException, "item" );
				}
				Owner.PagerBar = item as PagerBar;
			}
			base.AddHandlers( item );
		}
		
		protected override void ReleaseHandler( object item )
		{						
			if ( item is NavigatorBar )
			{				
				Owner.NavigatorBar = null;
			}

			if ( item is PagerBar )
			{
				Owner.PagerBar = null;
			}

			base.ReleaseHandler( item );
		}
		#endregion
	}
}
