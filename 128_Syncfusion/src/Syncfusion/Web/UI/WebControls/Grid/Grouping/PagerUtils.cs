/*
 * Finds a control by ID by searching outward from a start control. It searches the subtrees of its
 * siblings first, then those of each ancestor's siblings, and climbs until it reaches the level
 * just below the page.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	public class PagerUtils
	{
		public static T FindControl<T>(string id, Control control)
		{
			// The parent's collection includes the start control itself, so its own subtree is
			// searched in this first pass.
			T ctrl = FindControl<T>(id, control.Parent.Controls);

			while ((control.Parent != control.Page) && (ctrl == null))
			{
				Control c = control;
				control = control.Parent;

				// Passing the previous level's control as ignoreControl keeps the loop from
				// searching that subtree a second time.
				ctrl = FindControl<T>(id, control.Parent.Controls, c);
			}

			return ctrl;
		}

		public static T FindControl<T>(string id, ControlCollection collection)
		{
			return (T) FindControl(id, collection);
		}

		public static object FindControl(string id, ControlCollection collection)
		{
			foreach (Control c in collection)
			{
				Control ctrl = FindControlRecursive(c, id);
				if (ctrl != null)
					return ctrl;
			}

			return null;
		}

		public static T FindControl<T>(string id, ControlCollection collection, Control ignoreControl)
		{
			return (T) FindControl(id, collection, ignoreControl);
		}

		public static object FindControl(string id, ControlCollection collection, Control ignoreControl)
		{
			foreach (Control c in collection)
			{
				if (ignoreControl != c)
				{
					Control ctrl = FindControlRecursive(c, id);
					if (ctrl != null)
						return ctrl;
				}
			}

			return null;
		}

		/// <summary>
		/// Depth-first search that returns the first match. Children whose exact type is LoginView
		/// are skipped along with their subtrees. Derived types are still searched.
		/// </summary>
		private static Control FindControlRecursive(Control root, string id)
		{
			if ((root.ID != null) && (root.ID == id))
				return root;

			foreach (Control ctl in root.Controls)
			{
				if (ctl.GetType() != typeof(LoginView))
				{
					Control ctlret = FindControlRecursive(ctl, id);
					if (ctlret != null)
						return ctlret;
				}
			}

			return null;
		}
	}
}
