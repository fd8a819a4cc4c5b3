/*
 * Edits the workflow options, namely the mail server, admin user, reply address and notification
 * switch. Each read of WorkflowOption runs a new query that returns the first stored record, or a
 * new unsaved WorkflowOptions when none exists. BindValues selects the drop-down items on first
 * load or on DataBind. SaveButton_Click copies the controls' values onto one options object and
 * calls Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class WorkflowSetupOptions : System.Web.UI.UserControl
    {
        /// <summary>
        /// Queried again on each read, for example when the drop-downs are bound.
        /// </summary>
        protected List<MailServer> MailServers
        {
            get
            {
                return HibernateQuery.RetrieveAll<Pelrobex.Utils.Entities.MailServer>(SessionBuilderFactory.CurrentBuilder).ToList();
            }
        }

        protected List<User> Users
        {
            get
            {
                return HibernateQuery.RetrieveAll<Pelrobex.Utils.Entities.User>(SessionBuilderFactory.CurrentBuilder).ToList();
            }
        }

        protected string ReplyEmailAddress
        {
            get
            {
                return WorkflowOption.ReplyEmail;
            }
        }

        protected bool DisableNotifications
        {
            get
            {
                return WorkflowOption.DisableNotifications;
            }
        }

        /// <summary>
        /// The first stored record wins; with none stored, a fresh default object is returned each
        /// time.
        /// </summary>
        private Pelrobex.Utils.Entities.WorkflowOptions WorkflowOption
        {
            get
            {
                var workflowOption = HibernateQuery.RetrieveAll<Pelrobex.Utils.Entities.WorkflowOptions>(SessionBuilderFactory.CurrentBuilder);
                if (0 != workflowOption.Count)
                {
                    return workflowOption.First();
                }
                else
                {
                    return new Pelrobex.Utils.Entities.WorkflowOptions();
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindValues();
            }
        }

        public override void DataBind()
        {
            BindValues();

            base.DataBind();
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            // Read once into a local so all four changes land on the same object before Update.
            var option = WorkflowOption;
            // The drop-down's selected value is used as the key to load the entity.
            option.AdminUser = HibernateQuery.Retrieve<Pelrobex.Utils.Entities.User>(SessionBuilderFactory.CurrentBuilder, AdminUserDropDown.SelectedValue);
            option.MailServer = HibernateQuery.Retrieve<Pelrobex.Utils.Entities.MailServer>(SessionBuilderFactory.CurrentBuilder, MailServerDropDown.SelectedValue);
            option.ReplyEmail = ReplyEmailAddressTB.Text;
            option.DisableNotifications = DisableNotificationChkBox.Checked;
            option.Update();
        }

        private void BindValues()
        {
            // Each WorkflowOption access here runs its own query; unset mail server or admin user
            // leaves that drop-down's selection as it was.
            if (null != WorkflowOption.MailServer)
            {
                ControlHelperFunctions.SetDropDownSelectedItem(MailServerDropDown, WorkflowOption.MailServer.EmailId);
            }
            if (null != WorkflowOption.AdminUser)
            {
                ControlHelperFunctions.SetDropDownSelectedItem(AdminUserDropDown, WorkflowOption.AdminUser.UserId);
            }
        }
    }
}
