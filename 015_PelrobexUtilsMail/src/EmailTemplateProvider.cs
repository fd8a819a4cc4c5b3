/*
 * Loads the HTML template used to wrap e-mail bodies from the configuration directory, through the
 * file-system abstraction. The file is read on every GetTemplate call, so edits on disk show up in
 * the next composed mail. Any read failure is rewrapped as UtilException with the full path.
 */
using System;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Mail.Resources;
using Pelrobex.Utils.Mail;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;

namespace Pelrobex.Utils.Mail
{
    public class EmailTemplateProvider : IEmailTemplateProvider
    {
        private const string EMAIL_TEMPLATE = "emailtemplate.html";
        private IFileSystem _fileSystem;
        private IConfigurationProvider _configurationProvider;

        /// <summary>
        /// File name relative to the config directory; it defaults to the template constant set in
        /// the constructor and can be changed before GetTemplate.
        /// </summary>
        public string HtmlTemplateFile { get; set; }

        public EmailTemplateProvider(ConfigurationServices configurationServices)
        {
            _fileSystem = configurationServices.FileSystem;
            _configurationProvider = configurationServices.ConfigurationProvider;

            HtmlTemplateFile = EMAIL_TEMPLATE;
        }

        public string GetTemplate()
        {
            return LoadEmailTemplate();
        }

        private string LoadEmailTemplate()
        {
            var path = _fileSystem.Path.Combine(_configurationProvider.ConfigDirectory, HtmlTemplateFile);
            try
            {
                return _fileSystem.File.ReadAllText(path);
            }
            catch (System.Exception ex)
            {
                throw new UtilException(String.Format(MailRsrc.EMAIL_TEMPLATE_OPEN_ERROR, path, ex.Message));
            }
        }
    }
}
