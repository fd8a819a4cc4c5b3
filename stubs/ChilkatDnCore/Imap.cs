// Stand-in for Chilkat (ChilkatDnCore), which is not served: Imap, the IMAP client, with Mailboxes
// (a folder listing) and MessageSet (the UIDs a search found), handed on to MailKit's ImapClient.
// Settings are set before Connect; Ssl is implicit TLS, StartTls the STARTTLS upgrade. Search passes
// an IMAP search string to the selected mailbox as it is; a fetch sets \Seen unless PeekMode is on.
using System;
using System.Collections.Generic;
using System.Linq;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;

namespace Chilkat
{
    public class Imap
    {
        private readonly ChilkatLog _log = new ChilkatLog();
        private ImapClient _client;
        private ImapFolder _mailbox;

        public string LastErrorText { get { return _log.Text; } }
        public string LastErrorXml { get { return _log.Xml; } }

        public int Port { get; set; } = 143;
        public bool Ssl { get; set; }
        public bool StartTls { get; set; }
        public int ConnectTimeout { get; set; } = 30;
        public int ReadTimeout { get; set; } = 30;
        public bool PeekMode { get; set; }

        /// <summary>The hierarchy separator of the last listing.</summary>
        public string SeparatorChar { get; private set; } = "/";

        /// <summary>The UIDNEXT and UIDVALIDITY of the selected mailbox.</summary>
        public long UidNext { get; private set; }
        public long UidValidity { get; private set; }

        public bool UnlockComponent(string unlockCode)
        {
            _log.Begin("UnlockComponent");
            _log.Info("stand-in: nothing to unlock");
            return true;
        }

        public bool Connect(string domainName)
        {
            return Run("Connect", () =>
            {
                _client = new ImapClient { Timeout = Milliseconds(ConnectTimeout) };
                _client.Connect(domainName, Port, Ssl ? SecureSocketOptions.SslOnConnect : StartTls ? SecureSocketOptions.StartTls : SecureSocketOptions.None);
                _client.Timeout = Milliseconds(ReadTimeout);
                _log.Info("connected to " + domainName + ":" + Port);
            });
        }

        public bool Login(string login, string password)
        {
            return Run("Login", () =>
            {
                _client.Authenticate(login, password ?? string.Empty);
                _log.Info("logged in as " + login);
            });
        }

        public bool Noop()
        {
            return Run("Noop", () => _client.NoOp());
        }

        /// <summary>The mailboxes whose full name matches the wildcard (* and ?); null on failure.</summary>
        public Mailboxes ListMailboxes(string reference, string wildcardedMailbox)
        {
            Mailboxes result = null;
            Run("ListMailboxes", () =>
            {
                var folders = _client.GetFolders(_client.PersonalNamespaces[0]).Where(f => ChilkatPattern.IsMatch(wildcardedMailbox, f.FullName)).ToList();
                if (folders.Count > 0) SeparatorChar = folders[0].DirectorySeparator.ToString();
                _log.Info(folders.Count + " mailbox(es) match " + wildcardedMailbox);
                result = new Mailboxes(folders);
            });
            return result;
        }

        public bool SelectMailbox(string mailbox)
        {
            return Run("SelectMailbox", () =>
            {
                _mailbox = (ImapFolder)_client.GetFolder(mailbox);
                _mailbox.Open(FolderAccess.ReadWrite);
                UidNext = _mailbox.UidNext.HasValue ? _mailbox.UidNext.Value.Id : 0;
                UidValidity = _mailbox.UidValidity;
                _log.Info(mailbox + " selected: " + _mailbox.Count + " message(s)");
            });
        }

        /// <summary>The UIDs that match an IMAP search string, such as <c>UID 5:9 SUBJECT "x"</c>; null on failure.</summary>
        public MessageSet Search(string criteria, bool bUid)
        {
            MessageSet result = null;
            Run("Search", () =>
            {
                if (!bUid) throw new NotSupportedException("stand-in: searches return UIDs only");
                result = new MessageSet(_mailbox.Search(criteria).UniqueIds.Select(uid => (long)uid.Id));
                _log.Info(result.Count + " message(s) match " + criteria);
            });
            return result;
        }

        public Email FetchSingle(long msgId, bool bUid)
        {
            Email email = null;
            Run("FetchSingle", () =>
            {
                var uid = Uid(msgId, bUid);
                email = Email.FromMimeMessage(_mailbox.GetMessage(uid), msgId.ToString());
                if (!PeekMode) _mailbox.AddFlags(uid, MessageFlags.Seen, true);
            });
            return email;
        }

        /// <summary>Sets (value 1) or clears a system flag such as \Seen or \Deleted.</summary>
        public bool SetFlag(long msgId, bool bUid, string flagName, int value)
        {
            return Run("SetFlag", () =>
            {
                var flag = (MessageFlags)Enum.Parse(typeof(MessageFlags), flagName.TrimStart('\\'), true);
                if (value == 1) _mailbox.AddFlags(Uid(msgId, bUid), flag, true);
                else _mailbox.RemoveFlags(Uid(msgId, bUid), flag, true);
            });
        }

        /// <summary>Removes the messages flagged \Deleted from the selected mailbox.</summary>
        public bool Expunge()
        {
            return Run("Expunge", () => _mailbox.Expunge());
        }

        public bool Disconnect()
        {
            return Run("Disconnect", () =>
            {
                if (_client != null && _client.IsConnected) _client.Disconnect(true);
                _client = null;
                _mailbox = null;
            });
        }

        private static UniqueId Uid(long msgId, bool bUid)
        {
            if (!bUid) throw new NotSupportedException("stand-in: messages are addressed by UID only");
            return new UniqueId((uint)msgId);
        }

        private static int Milliseconds(int seconds)
        {
            return seconds > 0 ? seconds * 1000 : System.Threading.Timeout.Infinite;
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
    }

    public class Mailboxes
    {
        private readonly List<IMailFolder> _folders;

        internal Mailboxes(List<IMailFolder> folders)
        {
            _folders = folders;
        }

        public int Count { get { return _folders.Count; } }

        public string GetName(int index) { return index >= 0 && index < _folders.Count ? _folders[index].FullName : null; }

        /// <summary>Whether the mailbox carries a LIST attribute such as \Noselect or \Trash.</summary>
        public bool HasFlag(int index, string flagName)
        {
            if (index < 0 || index >= _folders.Count) return false;
            return _folders[index].Attributes.ToString().Split(',')
                .Any(name => string.Equals("\\" + name.Trim(), flagName, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class MessageSet
    {
        private readonly List<long> _ids;

        internal MessageSet(IEnumerable<long> ids)
        {
            _ids = ids.ToList();
        }

        public int Count { get { return _ids.Count; } }

        public long GetId(int index) { return _ids[index]; }
    }
}
