using System;
using System.Collections.Generic;
using Pelrobex.Data.Repository.Pop;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Utils.Mail;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// Placeholder controller. The constructor throws, so no instance can be created and the other
    /// members, which also throw, are never reached.
    /// </summary>
    internal class IMAPServer: IEmailServerController, IDisposable
    {
        /// <summary>
        /// Throws NotImplementedException with a message, so selecting this controller fails at
        /// construction time rather than on first use.
        /// </summary>
        public IMAPServer()
        {
            throw new NotImplementedException("IMAP is not currently supported.");
        }

        public bool Connected => throw new NotImplementedException();

        public void Initialise(EmailServer settings)
        {
            throw new NotImplementedException();
        }

        public void Connect()
        {
            throw new NotImplementedException();
        }

        public void Disconnect()
        {
            throw new NotImplementedException();
        }

        public void Reconnect()
        {
            throw new NotImplementedException();
        }

        public Email RetrieveEmail(EmailConnectorFilter filter)
        {
            throw new NotImplementedException();
        }

        public List<Email> RetrieveEmails()
        {
            throw new NotImplementedException();
        }

        public List<Email> RetrieveEmails(EmailConnectorFilter filter)
        {
            throw new NotImplementedException();
        }

        public int Count()
        {
            throw new NotImplementedException();
        }

        public int Count(EmailConnectorFilter filter)
        {
            throw new NotImplementedException();
        }

        public void DeleteMail(Email email)
        {
            throw new NotImplementedException();
        }

        public void DeleteMails(List<Email> emails)
        {
            throw new NotImplementedException();
        }

        public string LastErrorMessage => throw new NotImplementedException();

        public bool CanConnect => throw new NotImplementedException();

        public void Initialise(DomainObject settings)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
