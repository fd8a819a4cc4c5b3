/*
 * Configures an e-mail input/output controller definition from form fields. The
 * IOControllerDefinition setter accepts only e-mail controllers. That definition, Mediator and
 * LoadIOControllerAdapter must be set before the first load, when the stored host is matched
 * against the server list fetched through the mediator. Save copies the host, filters, attachment
 * flag and encoding method into the definition. It then updates the monitor flag on the adapter
 * loaded for the definition's transform.
 */
using MediatR;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Repository.Pop;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.AsyncUtils;
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    public partial class EMailIOController : System.Web.UI.UserControl, IIOControllerSetup
    {
        private IOControllerDefinition _controller;

        public LoadIOControllerAdapter LoadIOControllerAdapter { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only on the first load, so a postback keeps the host the user picked.
            if (!IsPostBack)
            {
                SetSelectedEmailHost();
            }
        }

        protected string GetProperty(string propertyName)
        {
            return _controller.GetProperty(propertyName);
        }

        /// <summary>
        /// Accepts true/false text or an integer. "True" gives true, "1" gives true and "0" gives
        /// false. Text that is neither, such as "abc", gives false because the failed TryParse
        /// leaves result false.
        /// </summary>
        protected bool GetBooleanProperty(string propertyName)
        {
            var result = true;
            var rc = 0;
            string value = _controller.GetProperty(propertyName);
            if (!Boolean.TryParse(value, out result) && Int32.TryParse(value, out rc))
            {
                return Convert.ToBoolean(rc);
            }
            else
            {
                return result;
            }

        }

        protected bool Monitored()
        {
            // The adapter is loaded afresh through the delegate on each call.
            return GetIOControllerAdapter().Monitor;
        }

        protected IEnumerable<PopEssenceDto> GetEmailServers()
        {
            return AsyncHelpers.RunSync(() => Mediator.Send(new GetAllRequest()));
        }

        public event ControllerChange ControllerChanged;

        public IOControllerDefinition IOControllerDefinition
        {
            get
            {
                return _controller;
            }
            set
            {

                // Any other controller type is rejected, so this control only holds e-mail
                // settings.
                if (value.Type != IOControllerType.eEmailController)
                {
                    throw new NotSupportedException();
                }

                _controller = value;
            }
        }

        public bool IsBinary { get; set; }
        public bool DisplayEncodingMethod { get; set; }

        public SaveCallBackControl ErrorReport { get; set; }

        public IMediator Mediator { get; set; }

        public void Save()
        {
            _controller.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_HOST, EmailServerDD.SelectedValue);
            _controller.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_FROM_FILTER, FromFilterTextBox.Text);
            _controller.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_SUBJECT_FILTER, SubjectFilterTextBox.Text);
            _controller.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_ATTACH_FILTER, AttachFilterTextBox.Text);
            _controller.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_DATA_AS_ATTACHMENT, Convert.ToString(DataAsAttachmentCheckBox.Checked));
            _controller.SetProperty(GlobalResources.XML_ATTR_ENCODING_METHOD, EncodingMethod.GetEncodingMethod());

            var controllerAdapter = GetIOControllerAdapter();
            // Together, the two checks assign Monitor only when the checkbox differs from the
            // current value, so an unchanged state never calls the setter.
            if (!controllerAdapter.Monitor && MonitorEnabledChkBox.Checked)
            {
                controllerAdapter.Monitor = MonitorEnabledChkBox.Checked;
            }
            if (controllerAdapter.Monitor && !MonitorEnabledChkBox.Checked)
            {
                controllerAdapter.Monitor = MonitorEnabledChkBox.Checked;
            }

        }

        private IOControllerAdapter GetIOControllerAdapter()
        {
            // The adapter is looked up by the definition's transform, so each Save or Monitored
            // call goes back through LoadIOControllerAdapter.
            return LoadIOControllerAdapter(_controller.TransformDefinition);
        }

        private void SetSelectedEmailHost()
        {

            var servers = GetEmailServers();
            string selectedHost = _controller.Options.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_HOST);
            int rc = 0;
            foreach (var item in servers)
            {
                // rc counts positions in the fetched list, which relies on EmailServerDD listing
                // the servers in the same order. When no id matches, the selection is left
                // unchanged.
                if (item.Id == selectedHost)
                {
                    EmailServerDD.SelectedIndex = rc;
                    return;
                }
                rc++;
            }
        }
    }
}
