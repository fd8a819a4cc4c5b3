/*
 * Reads mail from a POP3 server through Chilkat's Pop3, authenticating with an OAuth2 access
 * token. Callers first call Initialise, which unlocks the component and sets the host, the port
 * and the stored token. Connect then refreshes the token through AzureAuthRequester when it is
 * expired or near expiry, and connects if not already connected. The fetch methods then return
 * each message in the fetched bundle wrapped by the email factory.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;

using Chilkat;
using MediatR;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Log;
using Pelrobex.Data.Repository.Pop;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// Receive email via a Chikat pop server.
    /// </summary>
    /// <remarks>
    /// The Pop server uses Exchange web account pop|smtp details.
    /// </remarks>
    public class PopServer : IEmailServerController, IDisposable
    {
        readonly Pop3 _popServer;
        private PopDto _popDto;
        private readonly AzureAuthRequester _azureAuthRequester;
        private IEmailFactory _emailFactory;

        internal PopServer(PopDto popDto, IMediator mediator, AzureAuthRequester azureAuthRequester, IEmailFactory emailFactory, ITracerSlim tracer)
              : this(popDto, mediator, default(CancellationToken), azureAuthRequester, emailFactory, tracer) {}

        internal PopServer(PopDto popDto, IMediator mediator, CancellationToken cancellationToken, AzureAuthRequester azureAuthRequester, IEmailFactory emailFactory, ITracerSlim tracer)
        {
            _popServer = new Pop3();
            _popDto = popDto;
            _azureAuthRequester = azureAuthRequester;
            _emailFactory = emailFactory;
        }

        /// <summary>
        /// Set callback for OAUTH2 authentication
        /// </summary>
        public void Initialise()
        {
            // Unlocks the Chilkat component before any other Pop3 settings are applied.
            _popServer.UnlockComponent(ChikatConst.LIC_KEY);
#pragma warning disable 618
            // Sets the stored token, which may have expired; Connect replaces it after any
            // refresh.
            _popServer.OAuth2AccessToken = _popDto.Service.AccessToken;
#pragma warning restore 618

            _popServer.MailHost = _popDto.Service.ServerName;
            _popServer.MailPort = _popDto.Service.ServerPort;
        }

        public IEnumerable<Email> EmailAllUmessages()
        {
            var bundle = _popServer.FetchMessageSet();
            // Builds one Email for each message index in the fetched bundle.
            var emails = (from i in Enumerable.Range(0, bundle.MessageCount) select _emailFactory.Create(bundle.GetEmail(i))).ToList();
            return emails;
        }

        public IEnumerable<Email> EmailAllMessages()
        {
            //need to get the messages as a bundle, otherwise get index error
            var emails = new List<Email>();
            var bundle = _popServer.FetchMessageSet();
            foreach (Chilkat.Email email in bundle)
            {
                emails.Add(_emailFactory.Create(email));
            }

            return emails;
        }

        public IEnumerable<Email> EmailFilteredMessages(EmailConnectorFilter filter)
        {
            // The filter is applied only when FromFilter is set, so a subject-only filter fetches
            // every message.
            var bundle = string.IsNullOrEmpty(filter.FromFilter) 
                ? _popServer.FetchMessageSet()
                :_popServer.FetchMessageSetFiltered(filter.GetFilter());
            var emails = (from i in Enumerable.Range(0, bundle.MessageCount) select _emailFactory.Create(bundle.GetEmail(i))).ToList();
            return emails;
        }

        public void Connect()
        {
            var authModel = new AzureAuthModel()
            {
                AccessToken = _popDto.Service.AccessToken,
                ClientId = _popDto.Service.ClientId,
                ClientSecret = _popDto.Service.ClientSecret,
                RefreshToken = _popDto.Service.RefreshToken,
                TennantId = _popDto.Service.TennantId,
                TokenExpiry = _popDto.Service.TokenExpiry
            };
            // Afterwards the model's AccessToken holds the new token if one was fetched, otherwise
            // the stored one. If the refresh fails, AzureTokenRefreshException propagates and no
            // connection is made.
            _azureAuthRequester.RefreshAuthToken(authModel, RequestType.Pop);
            _popServer.OAuth2AccessToken = authModel.AccessToken;

            // Connecting is skipped when already connected, so repeated calls only refresh the
            // token.
            if (!_popServer.Connected)
                _popServer.Connect();
        }

        public void Disconnect()
        {
            if(_popServer.Connected)
                _popServer.Disconnect();
        }

        public void Dispose()
        {
            // Disposes the Chilkat Pop3 object.
            _popServer.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
