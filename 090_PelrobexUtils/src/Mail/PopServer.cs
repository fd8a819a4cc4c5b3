using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Chilkat;
using Pelrobex.Utils.Entities;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// This class provides a wrapper for POP servers. The wrapper allows for connection, retrivail of emails and sending 
    /// of emails. The sending of emails is initiated by using the Send method of an Email instance, not by using this class.
    /// </summary>
    public class PopServer : IEmailServerController, IConnectivityTest
    {
        private const string COMPONENT_UNLOCK_KEY = "CHILKAT-UNLOCK-KEY-PLACEHOLDER";

        /// <summary>
        /// Set only after Connect's NOOP succeeds, and reset by Disconnect.
        /// </summary>
        private bool _hasConnected;
        private EmailServer _settings;
        private MailMan _mailServer;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public PopServer()
        {
            _hasConnected = false;
        }

        /// <summary>
        /// Gets the connected status of this instance.
        /// </summary>
        public bool Connected
        {
            get
            {
                // Each read sends a NOOP to the server, so it costs a round trip and returns false
                // once the session has dropped.
                if (_mailServer == null || !_hasConnected)
                {
                    return false;
                }
                return _mailServer.Pop3Noop();
            }
        }

        #region private methods

        /// <summary>
        /// Gets the UIDLS.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        private StringArray GetUidls(EmailConnectorFilter filter)
        {
            if (!Connected)
            {
                // Connect does nothing while _hasConnected is true, so this only opens a session
                // that was never made or was explicitly disconnected.
                Connect();
            }

            // Unique drops duplicate UIDLs.
            var uidls = new StringArray {Unique = true};

            // A non-null UIDL list replaces the server query, so From and Subject are ignored. An
            // empty list yields no UIDLs, and empty entries are skipped.
            if (filter.UIDLFilter != null)
            {
                if (filter.UIDLFilter.Count > 0)
                {
                    foreach (string uidl in filter.UIDLFilter)
                    {
                        if (!string.IsNullOrEmpty(uidl))
                        {
                            uidls.Append(uidl);
                        }
                    }
                }
            }
            else
            {
                // The filter is set on the mail server before headers are fetched. The argument 0
                // asks for no body lines.
                _mailServer.Filter = filter.GetFilter();
                EmailBundle headers = _mailServer.GetAllHeaders(0);
                if (headers == null)
                {
                    throw new UtilException(string.Format(UtilsRsrc.EMAIL_POP3_ERROR_GETTING_UIDLS, 
                        _settings.Host, Environment.NewLine, 
                        ChilkatErrorHandler.GenerateError(_mailServer.LastErrorXml)));
                }
                // The bundle's UIDLs replace the array created above.
                uidls = headers.GetUidls();
            }
            return uidls;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implements the disposable pattern.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The finalizer passes false, so no server call is made from it.
            if (disposing)
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        ~PopServer()
        {
            Dispose(false);
        }

        #endregion
        
        #region IEmailServerController Members

        /// <summary>
        /// Initialises the email connector with the given settings.
        /// </summary>
        /// <param name="settings"></param>
        public void Initialise(EmailServer settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Connects to the POP server.
        /// </summary>
        public void Connect()
        {
            if (!_hasConnected)
            {

                // A new mail object is created on each connect. Initialise must have been called
                // first, because the settings are read below.
                _mailServer = new MailMan();
                ChilkatErrorHandler.HandleChilkatResult(_mailServer.UnlockComponent(COMPONENT_UNLOCK_KEY), _mailServer);
                _mailServer.Pop3SPA = _settings.SPA;
                _mailServer.PopSsl = _settings.SSL;
                _mailServer.Pop3Stls = _settings.TLS;
                _mailServer.MailHost = _settings.Host;
                _mailServer.PopUsername = _settings.UserName;
                // The stored password is encrypted and is decrypted only here.
                _mailServer.PopPassword = Encryption.DecryptString(_settings.Password, null);
                _mailServer.MailPort = _settings.Port;
                _mailServer.ConnectTimeout = _settings.ConnectTimeout;
                _mailServer.ReadTimeout = _settings.ReadTimeout;

                // lets check we are working
                if (!_mailServer.Pop3Noop())
                {
                    string details = string.Format(UtilsRsrc.EMAIL_POP3_COULD_NO_CONNECT, 
                        _settings.Host, Environment.NewLine, ChilkatErrorHandler.GenerateError(_mailServer.LastErrorXml));
                    throw new UtilException(details);
                }
                // On failure _mailServer stays assigned but _hasConnected stays false, so the next
                // Connect builds a new one.
                _hasConnected = true;
            }
        }

        /// <summary>
        /// Disconnects from the POP server.
        /// </summary>
        public void Disconnect()
        {
            if (_mailServer != null)
            {

                // The session is ended before the reference is dropped.
                _mailServer.Pop3EndSession();
                _mailServer = null;
            }
            _hasConnected = false;
        }

        /// <summary>
        /// Reconnects to the POP server.
        /// </summary>
        public void Reconnect()
        {
            Disconnect();
            Connect();
        }
        
        /// <summary>
        /// Returns a count of the number of emails in a mailbox.
        /// </summary>
        /// <returns>The current number of emails in the mailbox.</returns>
        public int Count()
        {
            return Count(new EmailConnectorFilter());
        }

        /// <summary>
        /// Returns a count of the number of emails matching with the given filter.
        /// </summary>
        /// <returns>The number of emails matching the filter.</returns>
        public int Count(EmailConnectorFilter filter)
        {
            return GetUidls(filter).Count;
        }
        
        /// <summary>
        /// Fetches all emails.
        /// </summary>
        /// <returns>A list of emails of all the emails in the mailbox.</returns>
        public List<Email> RetrieveEmails()
        {
            return RetrieveEmails(new EmailConnectorFilter());
        }

        /// <summary>
        /// Fetches all emails matching the filter.
        /// </summary>
        /// <returns>A list of emails matching the filter.</returns>
        public List<Email> RetrieveEmails(EmailConnectorFilter filter)
        {
            List<Email> emails = new List<Email>();

            StringArray uidls = GetUidls(filter);

            for (var loop = 0; loop < uidls.Count; loop++)
            {
                // A single failed fetch throws and discards the emails fetched so far.
                Chilkat.Email email = _mailServer.FetchEmail(uidls.GetString(loop).ToString().Trim());
                if (email == null)
                {
                    throw new UtilException(ChilkatErrorHandler.GenerateError(_mailServer.LastErrorXml));
                }
                emails.Add(new Email(email));
            }
            return emails;
        }
        
        /// <summary>
        /// Delete the given email.
        /// </summary>
        /// <param name="email"></param>
        public void DeleteMail(Email email)
        {
            // _mailServer exists only after Connect, so a connection or retrieval must have
            // happened first.
            ChilkatErrorHandler.HandleChilkatResult(_mailServer.DeleteByUidl(email.Uidl), _mailServer);
        }

        /// <summary>
        /// Deletes the given collection of emails. 
        /// </summary>
        /// <param name="email"></param>
        public void DeleteMails(List<Email> emails)
        {
            foreach(Email email in emails)
            {
                DeleteMail(email);
            }
        }

        /// <summary>
        /// Gets the mot recent error message;
        /// </summary>
        public string LastErrorMessage
        {
            get
            {
                if(_mailServer == null)
                {
                    return string.Empty;
                }
                return ChilkatErrorHandler.GenerateError(_mailServer.LastErrorXml);
            }
        }

        #endregion

        #region IConnectivityTest Members


        public bool CanConnect
        {
            get 
            { 
                // An existing session is checked with a NOOP and left open. Otherwise a connect is
                // tried and then always disconnected, whether it succeeded or not.
                if (_hasConnected)
                {
                    return Connected;
                }
                try
                {
                    Connect();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    Disconnect();
                }
            }
        }

        #endregion

        #region IEmailServerController Members


        public void Initialise(DomainObject settings)
        {
            // Settings that are not an EmailServer leave _settings null, and Connect then fails.
            _settings = settings as EmailServer;
        }

        #endregion
    }
}
