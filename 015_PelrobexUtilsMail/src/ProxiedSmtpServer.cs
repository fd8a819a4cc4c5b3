/*
 * Sends mail by posting it as JSON to a remote HTTP function. Subclasses supply the method name
 * and function code. SendMail combines them with the base URL, wraps the Email and the current
 * mail settings in a MailSend model, serializes it with Newtonsoft.Json and posts it.
 */
using System;
using Newtonsoft.Json;
using Pelrobex.Services;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// Send email via a proxied SMTP service.
    /// </summary>
    public abstract class ProxiedSmtpServer : ISmtpServer
    {
        protected abstract string SendMethod { get; }
        protected abstract string FunctionCode { get; }
        private BaseUrlProvider _urlProvider;
        private Pelrobex.Utils.Services.ConfigurationServices _configurationServices;
        /// <summary>
        /// Fetched from configuration on each access, so every send uses the current settings.
        /// </summary>
        private IMailSettings MailSettings => _configurationServices.ConfigurationProvider.Configuration<IMailSettings>();

        public ProxiedSmtpServer(BaseUrlProvider urlProvider, Pelrobex.Utils.Services.ConfigurationServices configurationServices)
        {
            _urlProvider = urlProvider;
            _configurationServices = configurationServices;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);  
        }

        #region ISmtpServer Members

        public void SendMail(Email email)
        {
            // For example, base URL B and method M give B/api/M?code= followed by the function
            // code.
            var uri = $"{_urlProvider.BaseUrl}/api/{SendMethod}?code={FunctionCode}";
            var mailSend = new Pelrobex.Services.MailSend.Model.MailSend(email, MailSettings);
            var json = JsonConvert.SerializeObject(mailSend);
            (new Pelrobex.Utils.Net.SimpleHttpRequest(Pelrobex.Utils.Net.RequestMethod.Post, uri))
                .ExecuteStringRequest(new Pelrobex.Utils.Net.JsonBody(json));
        }
        #endregion

    }
}
