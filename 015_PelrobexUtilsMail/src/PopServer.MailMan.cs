/*
 * Reads, counts and deletes mail on a POP3 account through Chilkat's MailMan. Connect opens a
 * session in one of two ways. POPAuth uses the user-entered host and credentials. Any other
 * authentication type uses Office 365 with an OAuth2 token, which is first refreshed and saved
 * through MediatR. GetUidls picks the messages: the explicit UIDL list when one is given,
 * otherwise the UIDLs of all headers that pass the filter. _hasConnected and _mailServer together
 * track the session, and Disconnect resets both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MediatR;
using Newtonsoft.Json;
using Chilkat;
using Pelrobex.Resources;
using Pelrobex.Data.Repository.Pop;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Log;
using Pelrobex.Utils.AsyncUtils;
// ReSharper disable InconsistentNaming

namespace Pelrobex.Utils.Mail
{
    public class PopServer : IEmailServerController, IDisposable
    {
        #region Class Constants

        /// <summary>
        /// POP.AccessAsUser.All grants POP access to the signed-in user's mailbox.
        /// </summary>
        public const string AZURE_AD_SCOPE = "offline_access openid https://outlook.office365.com/POP.AccessAsUser.All";

        #endregion Class Constants

        #region Private Members

        /// <summary>
        /// Set only after Pop3BeginSession succeeds; cleared by Disconnect or by a failed NOOP in
        /// Connected.
        /// </summary>
        private bool _hasConnected;
        private MailMan _mailServer;
        private readonly PopDto _popDto;
        private readonly IMediator _mediator;
        private readonly AzureAuthRequester _authRequester;
        private IEmailFactory _emailFactory;
        private readonly ITracerSlim _tracer;

        #endregion Private Members

        #region Construction

        internal PopServer(PopDto popServer, IMediator mediator, AzureAuthRequester authRequester, IEmailFactory emailFactory, ITracerSlim tracer)
        {
            _hasConnected = false;
            _popDto = popServer;
            _mediator = mediator;
            _authRequester = authRequester;
            _emailFactory = emailFactory;
            _tracer = tracer;
        }

        /// <summary>
        /// True only after a successful Connect. Each read also sends a POP3 NOOP, so checking this
        /// costs a server round trip; a failed NOOP clears the flag, so the next Connect opens a
        /// new session.
        /// </summary>
        public bool Connected
        {
            get
            {
                if (_mailServer == null || !_hasConnected)
                    return false;
                _hasConnected = _mailServer.Pop3Noop();
                WriteTrace();
                return _hasConnected;
            }
        }

        public void Connect()
        {
            // The flag guard makes repeated calls reuse the open session.
            if (!_hasConnected)
            {
                _mailServer = new MailMan();

                ChilkatErrorHandler.HandleChilkatResult(_mailServer.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE"), _mailServer);

                // POPAuth takes every connection setting from the DTO; every other type follows
                // the OAuth2 path.
                if (_popDto.ServerAuthenticationType == PopServerAuthType.POPAuth)
                {
                    // use the user entered settings
                    _mailServer.Pop3SPA = _popDto.SPA;
                    _mailServer.PopSsl = _popDto.SSL;
                    _mailServer.Pop3Stls = _popDto.TLS;
                    _mailServer.MailHost = _popDto.Host;
                    _mailServer.PopUsername = _popDto.UserName;
                    _mailServer.PopPassword = _popDto.Password;
                    _mailServer.MailPort = _popDto.Port;
                }
                else
                {
                    // The token is refreshed first, so the token copied below is the current one.
                    RefreshAccessToken();

                    // use the azure Authentication
                    _mailServer.MailHost = "outlook.office365.com";
                    _mailServer.PopSsl = true;
                    _mailServer.MailPort = 995;
                    _mailServer.PopUsername = _popDto.UserName;
                    _mailServer.OAuth2AccessToken = _popDto.AccessToken;
                }

                // The timeouts apply on both paths.
                _mailServer.ConnectTimeout = _popDto.ConnectTimeout;
                _mailServer.ReadTimeout = _popDto.ReadTimeout;
                // A failed begin throws UtilException with the host and Chilkat's error detail,
                // and leaves _hasConnected false.
                bool success = _mailServer.Pop3BeginSession();
                WriteTrace();
                if (!success)
                {
                    throw new UtilException(string.Format(MailRsrc.EMAIL_POP3_COULD_NO_CONNECT, _popDto.Host, Environment.NewLine, ChilkatErrorHandler.GenerateError(_mailServer.LastErrorXml)));
                }

                _hasConnected = true;
            }
        }
        public void Disconnect()
        {
            if (_mailServer != null)
            {
                // Under POP3, messages marked for deletion in a session are removed when the
                // session ends with QUIT.
                ActionSuccessful(_mailServer.Pop3EndSession());
                _mailServer = null;
            }

            _hasConnected = false;
        }

        public void Reconnect()
        {
            Disconnect();
            Connect();
        }

        public int Count()
        {
            return Count(new EmailConnectorFilter());
        }

        public int Count(EmailConnectorFilter filter)
        {
            // Counting lists UIDLs but fetches no message bodies.
            return GetUidls(filter).Count;
        }

        public List<Email> RetrieveEmails()
        {
            return RetrieveEmails(new EmailConnectorFilter());
        }

        public List<Email> RetrieveEmails(EmailConnectorFilter filter)
        {
            List<Email> emails = new List<Email>();

            var uids = GetUidls(filter);
            for (var i = 0; i < uids.Count; i++)
            {
                // Trim removes whitespace around a stored UIDL before the fetch.
                Chilkat.Email mail = _mailServer.FetchEmail(uids.GetString(i).Trim());
                WriteTrace();
                // A message that cannot be fetched is skipped, and the loop goes on to the next
                // UIDL.
                if (mail == null)
                {                 
                    ChilkatErrorHandler.GenerateError(_mailServer.LastErrorXml);
                    continue;
                }

                emails.Add(_emailFactory.Create(mail));
            }
            return emails;
        }

        public void DeleteMail(Email email)
        {
            Connect();
            // Connect first, so a delete also works on an instance that has no session yet.
            ActionSuccessful(_mailServer.DeleteByUidl(email.Uidl));
        }

        public void DeleteMails(List<Email> emails)
        {
            foreach (var email in emails)
            {
                DeleteMail(email);
            }
        }

        public string LastErrorMessage => _mailServer == null ? string.Empty : ChilkatErrorHandler.GenerateError(_mailServer.LastErrorXml);

        /// <summary>
        /// False when no session can be opened. An open session is checked and left open.
        /// </summary>
        public bool CanConnect
        {
            get
            {
                if (_hasConnected)
                {
                    // An open session is only tested with NOOP and left open.
                    return Connected;
                }
                // Any exception from Connect becomes false. The finally block always closes the
                // probe session after the return value is fixed.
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

        private StringArray GetUidls(EmailConnectorFilter filter)
        {
            // Connected sends a NOOP; when it fails the flag is cleared, so Connect opens a new
            // session.
            if (!Connected)
            {
                Connect();
            }

            // Unique drops duplicate UIDLs from the explicit list.
            var uids = new StringArray
            {
                Unique = true
            };

            // A non-null list, even an empty one, bypasses the server filter, so an empty list
            // selects no messages.
            if (filter.UIDLFilter != null)
            {
                if (filter.UIDLFilter.Count > 0)
                {
                    foreach (var uid in filter.UIDLFilter)
                    {
                        if (!string.IsNullOrEmpty(uid))
                        {
                            uids.Append(uid);
                        }
                    }
                }
            }
            else
            {
                // The connector filter is turned into Chilkat's filter expression to restrict the
                // headers returned.
                _mailServer.Filter = filter.GetFilter();
                // Zero body lines downloads headers only, which is enough to get the UIDLs.
                EmailBundle emailBundle = _mailServer.GetAllHeaders(0);
                WriteTrace();
                if (emailBundle == null)
                {
                    throw new UtilException(string.Format(MailRsrc.EMAIL_POP3_ERROR_GETTING_UIDLS, _popDto.Host, Environment.NewLine, ChilkatErrorHandler.GenerateError(_mailServer.LastErrorXml)));
                }

                // The bundle's UIDLs replace the Unique array built above.
                uids = emailBundle.GetUidls();
            }

            return uids;
        }

        private void RefreshAccessToken()
        {
            // The stored Password field serves as the client secret in this token request.
            var req = new AzureAuthModel
            {
                ClientId = _popDto.ClientId,
                AccessToken = _popDto.AccessToken,
                ClientSecret = _popDto.Password,
                RefreshToken = _popDto.RefreshToken,
                TennantId = _popDto.AzureTenantId,
                TokenExpiry = _popDto.TokenExpiry
            };
            // Only when RefreshAuthToken returns true are the new tokens copied back and saved.
            if (_authRequester.RefreshAuthToken(req, RequestType.Pop))
            {
                _popDto.TokenExpiry = req.TokenExpiry;
                _popDto.AccessToken = req.AccessToken;
                _popDto.RefreshToken = req.RefreshToken;

                // Blocks for the save, because Connect is synchronous.
                AsyncHelpers.RunSync(async () => await _mediator.Send(new AddUpdateCommand(_popDto)));
            }
        }

        private bool ActionSuccessful(bool success)
        {
            WriteTrace();

            if (!success)
            {
                ChilkatErrorHandler.HandleChilkatResult(success, _mailServer);
            }
            return success;
        }
        private void WriteTrace()
        {
            // Reads _mailServer, so tracing works only while a MailMan is set.
            var message = ChilkatErrorHandler.GenerateTextMessage(_mailServer.LastErrorText);

            _tracer.WriteTrace(TraceType.PlainText, TraceLevel.Trace, "PopTrace", message);
        }

        #endregion Private Methods

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only managed disposal ends the session; the finalizer passes false and does
                // nothing.
                Disconnect();
            }
        }

        ~PopServer()
        {
            Dispose(false);
        }

        #endregion IDisposable Support


        public void Initialise(Data.Repository.OM.DomainObject settings)
        {
            throw new NotImplementedException();
        }
    }
}
