/*
 * Toggles the global pause-schedules flag from a checkbox and writes the change straight to the
 * stored scheduling options record.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.Setup
{
    public class SchedulingOptions : UserControl
    {
        protected UpdatePanel SchedulingwOptionUpdatePanel;
        protected CheckBox PauseSchedulesChkBox;

        protected ScheduleOpts SchedulingOpts
        {
            // Queries record 1 on every access rather than keeping it in a field.
            get { return HibernateQuery.Retrieve<ScheduleOpts>(SessionBuilderFactory.CurrentBuilder ,1, true); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void PauseSchedulesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the checkbox state into the options record and persists it whenever the box
            // changes.
            SchedulingOpts.PauseSchedules = this.PauseSchedulesChkBox.Checked;
            SchedulingOpts.Update();
        }
    }
}
