/*
 * User control with a single pause-schedules check box: the box is data-bound only on the first
 * request, and each change to it goes straight to the shared Client instance.
 */
using Pelrobex.Resources;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Utils.Database.UDM.UDMObjects;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class SchedulingOptions : System.Web.UI.UserControl
    {
        #region Public Properties
        /// <summary>
        /// Not cached: each read asks Client.Instance again.
        /// </summary>
        public UDMSchedulingOpts SchedulingOpts
        {
            get { return Client.Instance.GetSchedulingOpts(); }
        }
        #endregion Public Properties

        #region Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request keeps the posted check state across postbacks.
            if (!IsPostBack)
            {
                BindControls();
            }
        }

        protected void PauseSchedulesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            Client.Instance.PauseSchedules(PauseSchedulesChkBox.Checked);
        }
        #endregion Event Handlers

        #region Private Methods
        private void BindControls()
        {
            PauseSchedulesChkBox.DataBind();
        }
        #endregion Private Methods
    }
}
