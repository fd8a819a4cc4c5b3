/*
 * Binds its controls on the first request. On save, it turns the chosen mail server entry into an
 * EmailDescriptor and stores that, along with the account's default address, password and
 * disable-sending flag, in the shared Client instance. Each property reads from Client on every
 * access, so the save handler works on the list as it stands at click time.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Resources;
using System.Security.Policy;
using Pelrobex.Utils.Network.Email;
using Pelrobex.Utils.File;
using Pelrobex.Utils.Network;
using System.Net.Mail;
using Utils.Network.Email;
using Utils.Database.UDM.UDMObjects;
using Utils.Database.UDM;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class WorkflowSetupOptions : System.Web.UI.UserControl
    {
        #region Public Properties
        public List<EmailDescriptor> MailServers
        {
            get { return Client.Instance.GetEmailAddresses();}
        }

        public string ReplyEmailAddress
        {
            get { return Client.Instance.EmailAccount.DefaultEmailAddress; }
        }

        public bool DisableNotifications
        {
            get { return Client.Instance.DisableSendingEmail;}
        }

        public List<User> Users
        {
            get { return Client.Instance.GetUsers(); }
        }
        #endregion Public Properties

        #region Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                BindList();
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            List<EmailDescriptor> servers = MailServers;
            // The drop-down index is used directly on the freshly read list, so the drop-down
            // items must be in the same order as MailServers; a missing list or an out-of-range
            // index (-1 when nothing is selected) ends the save silently.
            int selectedIndex = MailServerDropDown.SelectedIndex;
            if (servers == null || selectedIndex < 0 || selectedIndex >= servers.Count)
                return;
            string mailAddress = Convert.ToString(servers[selectedIndex].EmailId);
            // EmailId holds ';'-separated fields by position: address, reply, server, password,
            // user name, port, SSL. For example, "a@x;r@x;smtp.x;pw;u;587;true" fills every field
            // and picks customDirectory, while "a@x" alone gives reply a@x, no server,
            // localDirectory, port 0 and no SSL.
            string[] addresses = mailAddress.Split(new char[]{';'});

            EmailDescriptor mailServer = new EmailDescriptor();
            mailServer.Address = addresses[0];
            mailServer.ReplyAddress = addresses.Length > 1 ? addresses[1] : addresses[0];
            mailServer.Description = MailServerDropDown.SelectedItem.Text;
            mailServer.ServerAddress = addresses.Length >= 3 ? addresses[2] : null;
            mailServer.ActiveDirectoryOption = mailServer.ServerAddress != null ? EmailDescriptor.ActiveDirectoryOptions.customDirectory : EmailDescriptor.ActiveDirectoryOptions.localDirectory;
            mailServer.Pwd = addresses.Length >= 4 ? addresses[3] : null;
            mailServer.Username = addresses.Length >= 5 ? addresses[4] : null;
            // Convert throws FormatException if the port is not numeric or the SSL field is not
            // true/false.
            mailServer.HostPort = addresses.Length >= 6 ? Convert.ToInt32(addresses[5]) : 0;
            mailServer.SSL = addresses.Length >= 7 ? Convert.ToBoolean(addresses[6]) : false;
            // The account is read, changed and assigned back, so the setter receives the new
            // address and password.
            EmailAccountSettings emailAccount = Client.Instance.EmailAccount;
            emailAccount.DefaultEmailAddress = mailServer.Address;
            emailAccount.SetPassword(mailServer.Pwd);
            Client.Instance.EmailAccount = emailAccount;
            Client.Instance.SetEmailAddress(mailServer, true);
            Client.Instance.DisableSendingEmail = DisableNotificationChkBox.Checked;

            WorkflowOptionUpdatePanel.Update();
        }
        #endregion Event Handlers

        #region Private Methods
        /// <summary>
        /// Runs only on the first request, so posted selections survive postbacks.
        /// </summary>
        protected void BindList()
        {
            MailServerDropDown.DataBind();
            ReplyEmailAddressTB.DataBind();
            AdminUserDropDown.DataBind();
            WorkflowOptionUpdatePanel.DataBind();
        }
        #endregion Private Methods
    }

}
