// Stand-in for Chilkat (ChilkatDnCore), which is not served: MailMan, the SMTP sender and POP3
// reader. Settings are set first, then each call opens what it needs (a POP3 call begins the
// session when none is open); SMTP goes through MailKit's SmtpClient, POP3 through its Pop3Client.
// Timeouts are in seconds (0: none); OAuth2AccessToken, when set, logs in with XOAUTH2.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MailKit.Net.Pop3;
using MailKit.Net.Smtp;
using MailKit.Security;

namespace Chilkat
{
    public class MailMan
    {
        private readonly ChilkatLog _log = new ChilkatLog();
        private SmtpClient _smtp;
        private Pop3Client _pop;
        private IList<string> _uidls;

        public string LastErrorText { get { return _log.Text; } }
        public string LastErrorXml { get { return _log.Xml; } }

        public int ConnectTimeout { get; set; } = 30;
        public int ReadTimeout { get; set; } = 30;
        public string OAuth2AccessToken { get; set; }

        public string SmtpHost { get; set; }
        public int SmtpPort { get; set; } = 25;
        public bool SmtpSsl { get; set; }
        public bool StartTLS { get; set; }
        public string SmtpUsername { get; set; }
        public string SmtpPassword { get; set; }

        public string MailHost { get; set; }
        public int MailPort { get; set; } = 110;
        public bool PopSsl { get; set; }
        public bool Pop3Stls { get; set; }
        public bool Pop3SPA { get; set; }
        public string PopUsername { get; set; }
        public string PopPassword { get; set; }

        /// <summary>Header filter for GetAllHeaders: terms such as <c>Subject like "Invoice*"</c> joined by AND.</summary>
        public string Filter { get; set; }

        public bool IsSmtpConnected
        {
            get { return _smtp != null && _smtp.IsConnected; }
        }

        /// <summary>
        /// The unlock code is ignored and true is always returned; Chilkat checks the code it is
        /// given.
        /// </summary>
        public bool UnlockComponent(string unlockCode)
        {
            _log.Begin("UnlockComponent");
            _log.Info("stand-in: nothing to unlock");
            return true;
        }

        public bool OpenSmtpConnection()
        {
            return Run("OpenSmtpConnection", OpenSmtp);
        }

        public bool SmtpNoop()
        {
            return Run("SmtpNoop", () => { OpenSmtp(); _smtp.NoOp(); });
        }

        public bool SendEmail(Email email)
        {
            return Run("SendEmail", () =>
            {
                OpenSmtp();
                _smtp.Send(email.ToMimeMessage());
                _log.Info("sent to " + (email.NumTo + email.NumCC + email.NumBcc) + " recipient(s)");
            });
        }

        public bool CloseSmtpConnection()
        {
            return Run("CloseSmtpConnection", () =>
            {
                if (_smtp != null && _smtp.IsConnected) _smtp.Disconnect(true);
                _smtp = null;
            });
        }

        public bool Pop3BeginSession()
        {
            return Run("Pop3BeginSession", OpenPop);
        }

        public bool Pop3Noop()
        {
            return Run("Pop3Noop", () => { OpenPop(); _pop.NoOp(); });
        }

        /// <summary>Ends the session with QUIT, which commits the deletions made in it.</summary>
        public bool Pop3EndSession()
        {
            return Run("Pop3EndSession", () =>
            {
                if (_pop != null && _pop.IsConnected) _pop.Disconnect(true);
                _pop = null;
                _uidls = null;
            });
        }

        /// <summary>The headers of every message that passes Filter; null on failure.</summary>
        public EmailBundle GetAllHeaders(int numBodyLines)
        {
            EmailBundle bundle = null;
            // numBodyLines is ignored here, so only headers are fetched for each message; Chilkat
            // also fetches that many lines of each body.
            Run("GetAllHeaders", () =>
            {
                OpenPop();
                var result = new EmailBundle();
                var uidls = Uidls();
                for (var i = 0; i < uidls.Count; i++)
                {
                    var email = Email.FromHeaders(_pop.GetMessageHeaders(i), uidls[i]);
                    if (PassesFilter(email)) result.Add(email);
                }
                _log.Info(result.MessageCount + " of " + uidls.Count + " message(s) pass the filter");
                bundle = result;
            });
            return bundle;
        }

        public Email FetchEmail(string uidl)
        {
            Email email = null;
            Run("FetchEmail", () =>
            {
                OpenPop();
                email = Email.FromMimeMessage(_pop.GetMessage(IndexOf(uidl)), uidl);
            });
            return email;
        }

        /// <summary>Marks the message deleted; the server removes it when the session ends.</summary>
        public bool DeleteByUidl(string uidl)
        {
            return Run("DeleteByUidl", () =>
            {
                OpenPop();
                _pop.DeleteMessage(IndexOf(uidl));
            });
        }

        private bool Run(string method, Action action)
        {
            _log.Begin(method);
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                return _log.Fail(ex);
            }
        }

        private static int Milliseconds(int seconds)
        {
            return seconds > 0 ? seconds * 1000 : System.Threading.Timeout.Infinite;
        }

        private void OpenSmtp()
        {
            if (IsSmtpConnected) return;
            _smtp = new SmtpClient { Timeout = Milliseconds(ConnectTimeout) };
            _smtp.Connect(SmtpHost, SmtpPort, SmtpSsl ? SecureSocketOptions.SslOnConnect : StartTLS ? SecureSocketOptions.StartTls : SecureSocketOptions.None);
            _smtp.Timeout = Milliseconds(ReadTimeout);
            if (!string.IsNullOrEmpty(OAuth2AccessToken))
                _smtp.Authenticate(new SaslMechanismOAuth2(SmtpUsername, OAuth2AccessToken));
            else if (!string.IsNullOrEmpty(SmtpUsername) && _smtp.Capabilities.HasFlag(SmtpCapabilities.Authentication))
                _smtp.Authenticate(SmtpUsername, SmtpPassword ?? string.Empty);
            _log.Info("connected to " + SmtpHost + ":" + SmtpPort);
        }

        private void OpenPop()
        {
            if (_pop != null && _pop.IsConnected && _pop.IsAuthenticated) return;
            _uidls = null;
            _pop = new Pop3Client { Timeout = Milliseconds(ConnectTimeout) };
            _pop.Connect(MailHost, MailPort, PopSsl ? SecureSocketOptions.SslOnConnect : Pop3Stls ? SecureSocketOptions.StartTls : SecureSocketOptions.None);
            _pop.Timeout = Milliseconds(ReadTimeout);
            if (!string.IsNullOrEmpty(OAuth2AccessToken))
                _pop.Authenticate(new SaslMechanismOAuth2(PopUsername, OAuth2AccessToken));
            else if (Pop3SPA)
                _pop.Authenticate(new SaslMechanismNtlm(PopUsername, PopPassword ?? string.Empty));
            else
                _pop.Authenticate(PopUsername, PopPassword ?? string.Empty);
            _log.Info("POP3 session open on " + MailHost + ":" + MailPort);
        }

        /// <summary>The session's UIDLs by message index; they hold until the session ends.</summary>
        private IList<string> Uidls()
        {
            return _uidls ?? (_uidls = _pop.GetMessageUids());
        }

        private int IndexOf(string uidl)
        {
            var index = Uidls().IndexOf(uidl);
            if (index < 0) throw new InvalidOperationException("No message with UIDL " + uidl + " on the server");
            return index;
        }

        private bool PassesFilter(Email email)
        {
            if (string.IsNullOrWhiteSpace(Filter)) return true;
            // Only terms of the form Field like "pattern" on From, Subject or To, joined by AND,
            // are read; any other term or field throws FormatException, so GetAllHeaders fails and
            // returns null. Chilkat's filter language also takes OR and NOT.
            foreach (var term in Regex.Split(Filter, @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                var match = Regex.Match(term, @"^\s*([\w-]+)\s+like\s+""(.*)""\s*$", RegexOptions.IgnoreCase);
                if (!match.Success) throw new FormatException("Filter term not understood: " + term);
                var field = match.Groups[1].Value;
                var pattern = match.Groups[2].Value;
                IEnumerable<string> values;
                if (field.Equals("From", StringComparison.OrdinalIgnoreCase))
                    values = new[] { email.From, email.FromAddress };
                else if (field.Equals("Subject", StringComparison.OrdinalIgnoreCase))
                    values = new[] { email.Subject };
                else if (field.Equals("To", StringComparison.OrdinalIgnoreCase))
                    values = Enumerable.Range(0, email.NumTo).Select(email.GetTo);
                else
                    throw new FormatException("Filter field not supported: " + field);
                if (!values.Any(v => ChilkatPattern.IsMatch(pattern, v))) return false;
            }
            return true;
        }
    }
}
