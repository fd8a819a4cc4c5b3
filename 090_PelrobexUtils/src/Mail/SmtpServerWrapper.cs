/*
 * Owns one Chilkat MailMan SMTP connection for the life of the object. Each constructor resolves a
 * mail server configuration: the first stored MailServer record, one looked up by id, or one
 * supplied directly. BindMailServer then configures the client and opens the connection at once,
 * so construction fails if the server cannot be reached. SendMail reuses that open connection, and
 * Dispose closes it. The static SendTestMail pair builds an HTML test message for an EmailGroup
 * and sends it through a wrapper.
 */
using Chilkat;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using System;
using Pelrobex.Utils.Reflection;
using System.Collections.Generic;

namespace Pelrobex.Utils.Mail
{
    public class SmtpServerWrapper : IDisposable
    {

        private MailMan _mailServer;

        public SmtpServerWrapper()
        {
            IList<MailServer> Servers = HibernateQuery.RetrieveAll<MailServer>( SessionBuilderFactory.GetBuilder( SessionBuilderType.NonHttp ) );
            // Only the first record is used when several are stored; having none at all is an
            // error.
            if ( Servers.Count == 0 )
                throw new UtilException( UtilsRsrc.MAIL_SERVER_NONE_DEFINED );

            BindMailServer( Servers[ 0 ] );
        }

        public SmtpServerWrapper( string serverId )
        {
            MailServer Server = HibernateQuery.Retrieve<MailServer>( SessionBuilderFactory.GetBuilder( SessionBuilderType.NonHttp ), serverId );
            if ( Server == null )
                throw new UtilException( UtilsRsrc.MAIL_SERVER_NONE_DEFINED );

            BindMailServer( Server );
        }

        public SmtpServerWrapper( IMailServer server )
        {
            BindMailServer( server );
        }

        public Boolean IsConnected
        {
            get
            {
                // Reports false after Dispose, because Dispose clears the client.
                return _mailServer == null ? false : _mailServer.IsSmtpConnected;
            }
        }

        public static void SendTestMail( EmailGroup emailGroup, Int32 alt )
        {

            // The using block closes the connection once the test mail is sent or sending throws.
            using ( SmtpServerWrapper SmtpSrvr = new SmtpServerWrapper( emailGroup.Server.EmailId ) )
            {
                SmtpServerWrapper.SendTestMail( SmtpSrvr, emailGroup, alt );
            }
        }

        internal static void SendTestMail( SmtpServerWrapper smtpSvr, EmailGroup emailGroup, Int32 alt )
        {
            String Msg = String.Empty;

            // The values 1 and 2 select alternate body resources and images; any other value,
            // including 0, gives the standard body.
            switch ( alt )
            {
                case 1:
                    Msg = HtmlEmailBuilder.FormatText( UtilsRsrc.SMTP_SERVER_TEST_EML_BODY_EASTER_EGG_SOUP, GlobalResources.EMAIL_HTML_BODY ) +
                          HtmlEmailBuilder.FormatText( "<a href=\"https://en.wikipedia.org/wiki/The_Soup_Nazi\"><img src=\"http://www.vendor.example/IManTestEml/soupnazi.jpg\" /></a>", GlobalResources.EMAIL_HTML_BODY );
                    break;

                case 2:
                    Msg = HtmlEmailBuilder.FormatText( UtilsRsrc.SMTP_SERVER_TEST_EML_BODY_EASTER_EGG_JACKIE, GlobalResources.EMAIL_HTML_BODY ) +
                          HtmlEmailBuilder.FormatText( "<a href=\"https://en.wikipedia.org/wiki/Jackie_Chiles\"><img src=\"http://www.vendor.example/IManTestEml/jackiechiles.jpg\" /></a>", GlobalResources.EMAIL_HTML_BODY );
                    break;

                default:
                    Msg = HtmlEmailBuilder.FormatText( UtilsRsrc.SMTP_SERVER_TEST_EML_BODY, GlobalResources.EMAIL_HTML_BODY ) +
                          HtmlEmailBuilder.FormatText( "<a href=\"http://www.vendor.example\"><img src=\"http://www.vendor.example/IManTestEml/VendorInverseLogo.png\" /></a>", GlobalResources.EMAIL_HTML_BODY );
                    break;

            }

            // The group's sender address becomes ReplyTo, and each recipient list is copied as
            // given.
            Email MgrEml = new Email()
            {
                ReplyTo = emailGroup.FromAddress,
                To = emailGroup.ToAddress,
                CC = emailGroup.CCAddress,
                Bcc = emailGroup.BCCAddress,
                Subject = UtilsRsrc.SMTP_SERVER_TEST_EML_SUBJECT,
                UseInternalStyleSheet = true,
                Body = Msg
            };

            MgrEml.Send( smtpSvr );
        }

        public void SendMail( Chilkat.Email email )
        {
            // Relies on the connection opened at construction; after Dispose the client is null
            // and this call throws NullReferenceException.
            ChilkatErrorHandler.HandleChilkatResult( _mailServer.SendEmail( email ), _mailServer );
        }

        private void BindMailServer( IMailServer server )
        {
            _mailServer = new MailMan();
            ChilkatErrorHandler.HandleChilkatResult( _mailServer.UnlockComponent( "CHILKAT-UNLOCK-CODE" ), _mailServer );
            _mailServer.ConnectTimeout = GlobalResources.EMAIL_CONNECT_TIMEOUT;
            // Host, UserName and Password are trimmed, so none of them may be null; the stored
            // password is decrypted before use.
            _mailServer.SmtpHost = server.Host.Trim();
            _mailServer.SmtpUsername = server.UserName.Trim();
            _mailServer.SmtpPassword = Encryption.DecryptString( server.Password.Trim(), String.Empty );
            Int32 PortToUse = server.Port;
            // SSL wins over TLS when both flags are set, and a port of 0 means the default for the
            // chosen mode. For example, SSL with Port 0 gets EMAIL_DEFAULT_PORT_SSL, while Port
            // 587 is kept whatever the mode.
            if ( server.SSL )
            {
                _mailServer.SmtpSsl = true;
                if ( PortToUse == 0 ) PortToUse = GlobalResources.EMAIL_DEFAULT_PORT_SSL;
            } else if ( server.TLS )
            {
                _mailServer.StartTLS = true;
                if ( PortToUse == 0 ) PortToUse = GlobalResources.EMAIL_DEFAULT_PORT_TLS;
            } else
            {
                if ( PortToUse == 0 ) PortToUse = GlobalResources.EMAIL_DEFAULT_PORT_SMTP;
            }
            _mailServer.SmtpPort = PortToUse;

            // The connection opens here, inside the constructor, and a failing result is passed to
            // ChilkatErrorHandler along with the client.
            ChilkatErrorHandler.HandleChilkatResult( _mailServer.OpenSmtpConnection(), _mailServer );
        }

        ~SmtpServerWrapper()
        {
            Dispose( false );
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose( Boolean disposing )
        {
            // Only explicit disposal closes the connection; clearing the field makes a second
            // Dispose do nothing.
            if ( disposing && ( _mailServer != null ) )
            {
                _mailServer.CloseSmtpConnection();
                _mailServer = null;
            }
        }
    }
}
