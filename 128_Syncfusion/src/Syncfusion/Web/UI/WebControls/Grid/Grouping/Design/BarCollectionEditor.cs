/*
 * Collection editor for a grid's button bars that offers plain, navigator and pager bars as new
 * items and refuses a second navigator or pager bar. EditValue records the edited collection and
 * its owning grid before the base editor opens, and CreateInstance checks that grid's existing
 * bars; when one already exists it shows a message and returns null instead of a bar.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Design
{
	/// <summary>
	/// Implements special handing for editing the ButtonBars property to prevent
	/// creating more than one NavigatorBar and more than one PagerBar instance.
	/// </summary>	
	internal class BarCollectionEditor : GroupingCollectionEditor
	{
		/// <summary>
		/// Set by EditValue and read by CreateInstance, so item creation depends on EditValue
		/// having run first.
		/// </summary>
		private GridGroupingControl grid;
		private BarCollection barCollection;

		public BarCollectionEditor(Type type)
			: base(type)
		{
		}
		
		protected override Type CreateCollectionItemType()
		{
			return typeof(ButtonBar);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(ButtonBar), typeof(NavigatorBar), typeof(PagerBar) };
		}

		protected override object CreateInstance(Type itemType)
		{
			object ret = null;

			if (itemType == typeof(NavigatorBar))
			{
				// Only one NavigatorBar instance allowed
				if (grid.NavigatorBar == null)
				{
					NavigatorBar bar = new NavigatorBar();
					ret = bar;
					// The new bar gets its standard buttons before it reaches the editor.
					NavigatorBar.AddDefaultNavigatorBarButtons(bar);
				}
				else
				{
					MessageBox.Show("Only one NavigatorBar possible.",
						"ButtonBars Collection error");
				}
			}
			else if (itemType == typeof(PagerBar))
			{
				// Only one PagerBar instance allowed
				if (grid.PagerBar == null)
				{
					PagerBar bar = new PagerBar();
					ret = bar;
					PagerBar.AddDefaultPagerBarButtons(bar);
				}
				else
				{
					MessageBox.Show("Only one Pager possible.",
						"ButtonBars Collection error");
				}
			}
			else
			{
				ret = new ButtonBar();
			}
			return ret;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object objValue)
		{
			// The value must be a BarCollection; otherwise the Owner read on the next line fails
			// with a null reference.
			barCollection = objValue as BarCollection;
			grid = barCollection.Owner;
			return base.EditValue(context, provider, objValue);
		}
	}
}
