/*
 * Sends mail through Office 365 SMTP with an OAuth2 access token, using Chilkat's MailMan. The
 * constructor does all the setup. It refreshes the stored token through AzureAuthRequester and
 * saves any new token via MediatR. Then it opens a STARTTLS connection authenticated with that
 * token. SendMail uses that single connection, and Dispose closes it.
 */
using System;
using MediatR;
using Chilkat;
using Pelrobex.Resources;
using Pelrobex.Log;
using Pelrobex.Data.Repository.Smtp;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Utils.AsyncUtils;

namespace Pelrobex.Utils.Mail;

internal class Office365SmtpServer : ISmtpServer
{
    #region Class Constants
    
    /// <summary>
    /// Scopes requested for the token: offline_access yields a refresh token, and the SMTP.Send
    /// scope grants sending.
    /// </summary>
    public const string AZURE_AD_SCOPE = "offline_access openid https://outlook.office365.com/SMTP.Send";
    private const string OFF365_ADDRESS = "smtp.office365.com";
    private const int OFFICE_PORT = 587;

    #endregion Class Constants

    #region Private Members

    private readonly ITracerSlim _tracer;
    private MailMan _mailServer;
    #endregion Private Members

    #region Construction

    public Office365SmtpServer(SmtpDto smtpSettings, IMediator mediator, AzureAuthRequester authRequester, ITracerSlim tracer)
    {
        _tracer = tracer;
        // The token must be refreshed first, because BindMailServer copies
        // smtpSettings.AccessToken into MailMan.
        RefreshAccessToken(smtpSettings, mediator, authRequester);
        BindMailServer(smtpSettings);
    }

    #endregion Construction

    #region Interface Implementation

    /// <summary>
    /// False before binding and after Dispose nulls the MailMan.
    /// </summary>
    public bool IsConnected => _mailServer?.IsSmtpConnected ?? false;

    public void SendMail(Email email)
    {
        // The result is traced, and a failure is handed to HandleChilkatResult.
        ActionSuccessful(_mailServer.SendEmail(email.GetEmail()));
    }

    #endregion Interface Implementation

    #region Private Methods

    private void RefreshAccessToken(SmtpDto smtpSettings, IMediator mediator, AzureAuthRequester authRequester)
    {
        // The stored Password field serves as the client secret in this token request.
        var req = new AzureAuthModel
        {
            ClientId = smtpSettings.ClientId,
            AccessToken = smtpSettings.AccessToken,
            ClientSecret = smtpSettings.Password,
            RefreshToken = smtpSettings.RefreshToken,
            TennantId = smtpSettings.AzureTenantId,
            TokenExpiry = smtpSettings.TokenExpiry
        };
        // Only when RefreshAuthToken returns true are the new expiry and tokens copied back and
        // saved; on false the stored token is used as it is.
        if (authRequester.RefreshAuthToken(req, RequestType.Smtp))
        {
            smtpSettings.TokenExpiry = req.TokenExpiry;
            smtpSettings.AccessToken = req.AccessToken;
            smtpSettings.RefreshToken = req.RefreshToken;

            // RunSync blocks until the save finishes, because a constructor cannot await.
            AsyncHelpers.RunSync(async () => await mediator.Send(new AddUpdateCommand(smtpSettings)));
        }
    }

    private void BindMailServer(SmtpDto smtpSettings)
    {
        _mailServer = new MailMan();

        ChilkatErrorHandler.HandleChilkatResult(_mailServer.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE"), _mailServer);
        // Fixed connection timeout, not taken from the settings.
        _mailServer.ConnectTimeout = 10;
        _mailServer.SmtpHost = OFF365_ADDRESS;
        _mailServer.SmtpPort = OFFICE_PORT;
        _mailServer.StartTLS = true;
        // Trim drops stray whitespace from the stored user name.
        _mailServer.SmtpUsername = smtpSettings.UserName.Trim();
        _mailServer.OAuth2AccessToken = smtpSettings.AccessToken;
        // The connection is opened once here and kept for every SendMail.
        ActionSuccessful(_mailServer.OpenSmtpConnection());

    }

    /// <summary>
    /// Traces Chilkat's LastErrorText after every call, whether it succeeded or
    /// not. Only a failed result is passed on to HandleChilkatResult.
    /// </summary>
    private bool ActionSuccessful(bool success)
    {
        var message = ChilkatErrorHandler.GenerateTextMessage(_mailServer.LastErrorText);

        _tracer.WriteTrace(TraceType.PlainText, TraceLevel.Trace, "Office365Trace", message);
        if (!success)
        {
            ChilkatErrorHandler.HandleChilkatResult(success, _mailServer);
        }
        return success;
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
            if (_mailServer != null)
            {
                _mailServer.CloseSmtpConnection();
                // Nulling the MailMan makes IsConnected false and a second Dispose do nothing.
                _mailServer = null;
            }
        }
    }

    #endregion IDisposable Support

}
