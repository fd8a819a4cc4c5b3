/*
 * A composite web control with two multi-select list boxes, available items on the left and chosen
 * items on the right, plus four buttons that move items between them on postback. The children are
 * built lazily by CreateChildControls, so every member that touches the lists calls
 * EnsureChildControls first. DataBind fills the right list before the left, then removes from the
 * left every value the right already holds; after that, the buttons move items without touching
 * either data source.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Controls
{
    /// <summary>
    /// Missing control (job and lookup security): two lists, the available items on the left and the chosen items on
    /// the right, with buttons that move the selected or all items between them. Each side binds to its own data
    /// source; an item bound on the right is not offered on the left.
    /// </summary>
    public class DualList : CompositeControl
    {
        /// <summary>
        /// Created in CreateChildControls and null until EnsureChildControls has run.
        /// </summary>
        private ListBox _left;
        private ListBox _right;

        public object LeftDataSource { get; set; }
        public object RightDataSource { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }

        public ListItemCollection LeftItems
        {
            get { EnsureChildControls(); return _left.Items; }
        }

        public ListItemCollection RightItems
        {
            get { EnsureChildControls(); return _right.Items; }
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            _left = new ListBox { ID = "Left", SelectionMode = ListSelectionMode.Multiple, Rows = 10 };
            _right = new ListBox { ID = "Right", SelectionMode = ListSelectionMode.Multiple, Rows = 10 };
            Controls.Add(new Label { Text = Resources.DualList_AvailableItems });
            Controls.Add(_left);
            // Each button's handler captures the two list fields, so it always acts on the lists
            // of the current child build.
            Controls.Add(MoveButton("AddItem", Resources.DualList_AddItem, (s, e) => Move(_left, _right, false)));
            Controls.Add(MoveButton("AddAll", Resources.DualList_AddAll, (s, e) => Move(_left, _right, true)));
            Controls.Add(MoveButton("RemoveItem", Resources.DualList_RemoveItem, (s, e) => Move(_right, _left, false)));
            Controls.Add(MoveButton("RemoveAll", Resources.DualList_RemoveAll, (s, e) => Move(_right, _left, true)));
            Controls.Add(new Label { Text = Resources.DualList_ChosenItems });
            Controls.Add(_right);
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            EnsureChildControls();
            // The right list is bound first so the loop below can drop its values from the left;
            // with the right holding 7 and the left 5, 7 and 9, the left ends with 5 and 9.
            Bind(_right, RightDataSource);
            Bind(_left, LeftDataSource);
            foreach (ListItem chosen in _right.Items)
            {
                ListItem offered = _left.Items.FindByValue(chosen.Value);
                if (offered != null)
                    _left.Items.Remove(offered);
            }
        }

        private void Bind(ListBox list, object dataSource)
        {
            // Cleared so that a second DataBind replaces the items instead of appending to them.
            list.Items.Clear();
            list.DataTextField = DataTextField;
            list.DataValueField = DataValueField;
            list.DataSource = dataSource;
            list.DataBind();
        }

        private Button MoveButton(string id, string text, EventHandler onClick)
        {
            // CausesValidation is off so that moving items posts back even when other validators
            // on the page fail.
            Button button = new Button { ID = id, Text = text, CausesValidation = false };
            button.Click += onClick;
            return button;
        }

        private static void Move(ListBox from, ListBox to, bool all)
        {
            // The index advances only when an item stays, because RemoveAt shifts the next item
            // into slot i; for A (selected), B, C (selected), A moves, B stays at 0, then C moves,
            // which leaves B alone.
            for (int i = 0; i < from.Items.Count;)
            {
                ListItem item = from.Items[i];
                if (all || item.Selected)
                {
                    from.Items.RemoveAt(i);
                    // Cleared so the moved item does not arrive selected in the target list; moved
                    // items are added at its end.
                    item.Selected = false;
                    to.Items.Add(item);
                }
                else
                    i++;
            }
        }
    }
}
