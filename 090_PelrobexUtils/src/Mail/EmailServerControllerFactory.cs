using System;
using Pelrobex.Utils.Entities;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// This factory generates instances of email server controllers, all support the IEmailConnector
    /// interface.
    /// </summary>
    public class EmailServerControllerFactory
    {
        /// <summary>
        /// Generates a standard Email connector and initialises it.
        /// </summary>
        /// <returns>A new email connector.</returns>
        /// <exception cref="ArgumentException">Occurs when there are now email settings.</exception>
        /// <exception cref="NotSupportedException">Occurs when the email server type is not supported.</exception>
        public static IEmailServerController CreateEmailServerController(EmailServer settings)
        {
            // A null argument throws ArgumentException rather than ArgumentNullException.
            if (settings == null)
            {
                throw new ArgumentException(UtilsRsrc.ERROR_EMAIL_SETTINGS_NOT_FOUND);
            }
            
            IEmailServerController server = null;
            // Only POP is supported. Any other type throws before a controller is created.
            switch (settings.Type)
            {
                case EMailServerType.POP:
                    server = new PopServer();
                    break;
                default:
                    throw new NotSupportedException(UtilsRsrc.EMAIL_SERVER_NOT_SUPPORTED);
            }
            // For POP this only stores the settings; the server connection is made later, on first
            // use.
            server.Initialise(settings);
            return server;
        }
    }
}
