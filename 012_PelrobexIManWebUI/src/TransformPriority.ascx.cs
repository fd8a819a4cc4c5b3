/*
 * Lets the user pick a transform's priority among the transforms that share its parent, using a
 * one-based drop-down that is shown only when there is more than one such transform. DataBind
 * fills the drop-down and Save writes the chosen position back to the definition.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.JobDefinition;

namespace Pelrobex.IManWebUI
{
    public partial class TransformPriority : UserControl
    {
        #region Properties

        public int Priority
        {
            get
            {
                // An empty drop-down, for example when the panel was hidden, gives priority 1.
                if (PriorityDropDown.Items.Count <= 0)
                {
                    return 1;
                }

                return PriorityDropDown.SelectedIndex + 1;
            }
        }

        public TransformDefinition TransformDefinition { get; set; }

        #endregion

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion

        #region Methods

        public override void DataBind()
        {
            base.DataBind();

            // Counts the transforms under this transform's parent, this one included.
            var count = TransformDefinition.JobDefinition.TransformsByParent(TransformDefinition.ParentId).Count;

            if (count > 1)
            {
                // With 3 siblings the list is "1", "2", "3", and priority 2 selects index 1.
                SetPriorityDropDown(TransformDefinition.Priority, count);
                PriorityControlPanel.Visible = true;
            }
            else
            {
                PriorityControlPanel.Visible = false;
            }
        }

        public void Save()
        {
            TransformDefinition.Priority = Priority;
        }

        

        private void SetPriorityDropDown(int priority, int priorityCount)
        {
            PriorityDropDown.Items.Clear();

            for (var count = 1; count <= priorityCount; count++)
            {
                PriorityDropDown.Items.Add(count.ToString());
            }

            // The priority must lie between 1 and priorityCount, otherwise setting SelectedIndex
            // throws.
            PriorityDropDown.SelectedIndex = priority - 1;
        }

        #endregion
    }
}
