/*
 * Builds ISmtpServer senders from SMTP settings stored behind MediatR. GetFirst and
 * CreateSmtpServerController each block on an async lookup for a stored SmtpDto and check that it
 * exists. They then pass it to CreateSmtpServer, which picks the implementation from the DTO's
 * Type. OAuthRequestScope returns the scope that an OAuth-based server type must request.
 */
using MediatR;
using Pelrobex.Constants;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Repository.Smtp;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.AsyncUtils;
using System;
using System.Threading.Tasks;

namespace Pelrobex.Utils.Mail;

public class SmtpServerFactory : ISmtpServerFactory
{
    private readonly IMediator _mediator;
    private readonly ConfigurationServices _configurationServices;
    

    public SmtpServerFactory(IMediator mediator, ConfigurationServices configurationServices)
    {
        _mediator = mediator;
        _configurationServices = configurationServices;
    }

    public ISmtpServer GetFirst()
    {
        // GetFirst has no caller tracer, so NullTracerSlim receives the traces.
        var dto = AsyncHelpers.RunSync(async () => await _mediator.Send(new GetFirstRequest()));

        Pelrobex.Utils.ExceptionExtensions.Check<UtilException>(dto != null, MailRsrc.SMTP_SERVER_NONE_DEFINED);

        return CreateSmtpServer(dto, new NullTracerSlim());
    }

    public ISmtpServer CreateSmtpServerController(string smtpServerId, ITracerSlim tracer)
    {
        // An empty id throws ArgumentNullException before any lookup; an id with no stored
        // settings throws ArgumentException.
        Pelrobex.Utils.ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(smtpServerId), MailRsrc.EMPTY_ID, nameof(smtpServerId));

        var dto = AsyncHelpers.RunSync(async () => await GetSmtpServer(smtpServerId));
        Pelrobex.Utils.ExceptionExtensions.Check<ArgumentException>(dto != null, MailRsrc.ERROR_EMAIL_SETTINGS_NOT_FOUND, MailRsrc.SMTP_SERVER_NAME, smtpServerId);

        return CreateSmtpServer(dto, tracer);
    }

    public ISmtpServer CreateSmtpServer(SmtpDto smtpDto, ITracerSlim tracer)
    {
        // The Office365 case refreshes its token and opens a connection immediately. The Proxied
        // case ignores smtpDto and tracer. Unknown types throw NotSupportedException.
        return smtpDto.Type switch
        {
            SmtpServerType.Smtp => new SmtpServerWrapper(smtpDto, tracer),
            SmtpServerType.Proxied => new ProxiedSmtpServer(new BaseUrlProvider() { BaseUrl = ProxiedSmtpServer.SERVICE_BASE_URI }, _configurationServices),
            SmtpServerType.Office365 => new Office365SmtpServer(smtpDto, _mediator, new AzureAuthRequester(new BaseUrlProvider() { BaseUrl = "https://login.microsoftonline.com" }), tracer),
            _ => throw new NotSupportedException(MailRsrc.EMAIL_SERVER_NOT_SUPPORTED)
        };
    }

    public static string OAuthRequestScope(SmtpServerType smtpServerType)
    {
        // Only Office365 has a scope here; every other type throws.
        if (smtpServerType == SmtpServerType.Office365)
        {
            return Office365SmtpServer.AZURE_AD_SCOPE;
        }

        throw new NotSupportedException(MailRsrc.EMAIL_SERVER_NOT_SUPPORTED);
    }

    private async Task<SmtpDto> GetSmtpServer(string smtpServerId)
    {
        return await _mediator.Send(new GetByIdRequest(smtpServerId));
    }
}
