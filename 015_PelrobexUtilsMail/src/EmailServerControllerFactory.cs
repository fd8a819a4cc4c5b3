using MediatR;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Repository.Pop;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Mail.Resources;
using System;
using System.Threading.Tasks;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// Provides a controller for handling email.
    /// </summary>
    public class EmailServerControllerFactory: IEmailServerControllerFactory
    {
        private readonly IMediator _mediator;
        private readonly IEmailFactory _emailFactory;

        public EmailServerControllerFactory(IMediator mediator, IEmailFactory emailFactory)
        {
            _mediator = mediator;
            _emailFactory = emailFactory;
        }

        /// <summary>
        /// Create email controller for the Pop server with the given Id.
        /// </summary>
        /// <param name="popServerId"></param>
        /// <param name="tracer"></param>
        /// <returns></returns>
        public IEmailServerController CreateEmailServerController(string popServerId, ITracerSlim tracer)
        {
            // Null settings make an IMAP controller use the defaults.
            return CreateEmailServerController(popServerId, null, tracer);
        }

        /// <summary>
        /// Create email controller for the mail server with the given Id; an IMAP controller reads
        /// with the given settings (the defaults when null).
        /// </summary>
        public IEmailServerController CreateEmailServerController(string popServerId, MailReaderSettings settings, ITracerSlim tracer)
        {
            // A null or empty id throws ArgumentNullException.
            ExceptionExtensions.Check<ArgumentNullException>(!String.IsNullOrEmpty(popServerId), MailRsrc.EMPTY_ID, nameof(popServerId));

            // Blocks on the async lookup so this method can stay synchronous.
            var popDto = AsyncHelpers.RunSync(async () => await GetPopServer(popServerId));

            // An unknown id throws ArgumentException naming the server id.
            ExceptionExtensions.Check<ArgumentException>(popDto != null, MailRsrc.ERROR_EMAIL_SETTINGS_NOT_FOUND, MailRsrc.POP_SERVER_NAME, popServerId);

            return CreateEmailServerController(popDto, settings, tracer);
        }

        public IEmailServerController CreateEmailServerController(PopDto popDto, ITracerSlim tracer)
        {
            return CreateEmailServerController(popDto, null, tracer);
        }

        public IEmailServerController CreateEmailServerController(PopDto popDto, MailReaderSettings settings, ITracerSlim tracer)
        {
            ExceptionExtensions.CheckArgumentNotNull(popDto, nameof(popDto));

            // POP3 gets its own token requester aimed at the login service, and IMAP gets
            // settings, with defaults when null. Any other type throws.
            if (popDto.Type == EMailServerType.POP3)
                return new PopServer(popDto, _mediator, new AzureAuthRequester(new BaseUrlProvider{BaseUrl = AzureAuthRequester.SERVICE_BASE_URI}), _emailFactory, tracer);
            else if (popDto.Type == EMailServerType.IMAP)
                return new IMAPServer(popDto, settings ?? new MailReaderSettings(), _mediator, _emailFactory, tracer);
            else
                throw new NotSupportedException(MailRsrc.EMAIL_SERVER_NOT_SUPPORTED);
        }

        /// <summary>
        /// Get the scope for the requested server type, i.e. OAuth2 server.
        ///
        /// This is used for the request for authorisation.
        /// </summary>
        /// <param name="popServerType"></param>
        /// <returns></returns>
        public static string OAuthRequestScope(PopServerAuthType popServerType)
        {
            // Only Office365 has a scope; every other type throws.
            if (popServerType == PopServerAuthType.Office365)
                return PopServer.AZURE_AD_SCOPE;
                // see:  https://outlook.office.com/.well-known/openid-configuration
            throw new NotSupportedException(MailRsrc.EMAIL_SERVER_NOT_SUPPORTED);
        }

        private async Task<PopDto> GetPopServer(string popServerId)
        {
            return await _mediator.Send(new GetByIdRequest(popServerId));
        }


    }
}
