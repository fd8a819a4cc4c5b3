/*
 * Declares the contract for a mail-server connector that takes EmailServer settings, manages its
 * connection, fetches, counts or deletes messages with optional filtering, reports its last error
 * text, and supports connectivity tests and disposal.
 */
using Pelrobex.Utils.Entities;
using System;
using System.Collections.Generic;

namespace Pelrobex.Utils.Mail
{
    public interface IEmailServerController : IConnectivityTest, IDisposable
    {
        bool Connected { get; }
        void Initialise(EmailServer settings);
        void Connect();
        void Disconnect();
        void Reconnect();
        List<Email> RetrieveEmails();
        List<Email> RetrieveEmails(EmailConnectorFilter filter);
        int Count();
        int Count(EmailConnectorFilter filter);
        void DeleteMail(Email email);
        void DeleteMails(List<Email> emails);
        string LastErrorMessage { get; }
    }
}
