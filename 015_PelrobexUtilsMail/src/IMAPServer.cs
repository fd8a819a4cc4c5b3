/*
 * Reads, counts and deletes mail in one IMAP folder through Chilkat, and lists the account's
 * folders. The read, count, delete and folder-listing paths call Connect first, which opens one
 * session and reuses it until Disconnect clears _imap and _hasConnected. GetUids decides which
 * UIDs a read or count acts on. An explicit UIDL list is used as given. Otherwise the stored read
 * position and the selected folder's live UidValidity and UidNext go to ReadStateSelector. The
 * caller passes the handled UIDs back to Acknowledge, which saves the highest as the next starting
 * point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chilkat;
using MediatR;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Repository.Pop;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.Mail;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// IMAP mailbox controller. It connects on demand with the user-entered server settings, selects
    /// the folder of the reader settings and lists the account's folders.
    /// Which mail a read fetches is decided by ReadStateSelector from the stored read position.
    /// </summary>
    internal class IMAPServer: IEmailServerController, IEmailFolders, IEmailReadPosition, IDisposable
    {
        /// <summary>
        /// Null until Connect and again after Disconnect; every server call goes through this
        /// instance.
        /// </summary>
        private Chilkat.Imap _imap;
        /// <summary>
        /// Set only at the end of Connect, after connect, login and select have run; while it is
        /// set, Connect returns at once.
        /// </summary>
        private bool _hasConnected;
        private readonly PopDto _popDto;
        private readonly MailReaderSettings _settings;
        private readonly ReadPositionStore _store;
        private readonly IEmailFactory _emailFactory;
        private readonly ITracerSlim _tracer;

        public IMAPServer(PopDto popDto, MailReaderSettings settings, IMediator mediator, IEmailFactory emailFactory, ITracerSlim tracer)
        {
            _popDto = popDto;
            _settings = settings;
            // The store is built from the reader settings' JobId and TfmHash; the server id and
            // folder are passed on each Save.
            _store = new ReadPositionStore(mediator, settings.JobId, settings.TfmHash);
            _emailFactory = emailFactory;
            _tracer = tracer;
        }

        /// <summary>
        /// Each read costs a NOOP round trip, and the NOOP result goes through ActionSuccessful
        /// like any other call.
        /// </summary>
        public bool Connected => _imap != null && _hasConnected && ActionSuccessful(_imap.Noop());

        public void Initialise(EmailServer settings)
        {
            throw new NotImplementedException();
        }

        public void Connect()
        {
            if (_hasConnected)
                return;

            // Office 365 mail is read through POP; an IMAP server takes the user-entered settings.
            ExceptionExtensions.Check<NotSupportedException>(_popDto.ServerAuthenticationType == PopServerAuthType.POPAuth, MailRsrc.EMAIL_SERVER_NOT_SUPPORTED);
            // A fresh Imap object per session; the unlock result goes to HandleChilkatResult
            // before any setting is applied.
            _imap = new Chilkat.Imap();
            ChilkatErrorHandler.HandleChilkatResult(_imap.UnlockComponent(ChikatConst.LIC_KEY), _imap);
            _imap.Ssl = _popDto.SSL;
            _imap.StartTls = _popDto.TLS;
            _imap.Port = _popDto.Port;
            _imap.ConnectTimeout = _popDto.ConnectTimeout;
            _imap.ReadTimeout = _popDto.ReadTimeout;
            // A preview leaves the mail unread.
            _imap.PeekMode = _settings.DesignMode;

            // Connect, login and folder selection run in this order; the folder selected here is
            // the one whose UIDs GetUids searches and RetrieveEmails fetches.
            ActionSuccessful(_imap.Connect(_popDto.Host));
            ActionSuccessful(_imap.Login(_popDto.UserName, _popDto.Password));
            ActionSuccessful(_imap.SelectMailbox(_settings.Folder));
            _hasConnected = true;
        }

        public void Disconnect()
        {
            if (_imap != null)
            {
                // Clearing _imap and the flag makes the next Connect build a new session.
                ActionSuccessful(_imap.Disconnect());
                _imap = null;
            }

            _hasConnected = false;
        }

        public void Reconnect()
        {
            Disconnect();
            Connect();
        }

        public Email RetrieveEmail(EmailConnectorFilter filter)
        {
            throw new NotImplementedException();
        }

        public List<Email> RetrieveEmails()
        {
            // Uses a freshly constructed filter, so what gets read depends on that default filter
            // in GetUids.
            return RetrieveEmails(new EmailConnectorFilter());
        }

        public List<Email> RetrieveEmails(EmailConnectorFilter filter)
        {
            var emails = new List<Email>();
            foreach (var uid in GetUids(filter))
            {
                // The true argument makes Chilkat treat the number as a UID, not a sequence
                // number; GetUids has already connected.
                Chilkat.Email mail = _imap.FetchSingle(uid, true);
                WriteTrace();
                // As with POP, a message that cannot be fetched is skipped.
                if (mail != null)
                    emails.Add(_emailFactory.Create(mail));
            }
            return emails;
        }

        public int Count()
        {
            return Count(new EmailConnectorFilter());
        }

        public int Count(EmailConnectorFilter filter)
        {
            // A count runs the same selection as a read, including any position that GetUids
            // saves, but fetches no messages.
            return GetUids(filter).Count;
        }

        /// <summary>
        /// Flags the message \Deleted and expunges it at once.
        /// </summary>
        public void DeleteMail(Email email)
        {
            Connect();
            // Here Uidl holds the IMAP UID as text, so it must parse as a long; true marks it as a
            // UID and 1 sets the \Deleted flag rather than clearing it.
            ActionSuccessful(_imap.SetFlag(long.Parse(email.Uidl), true, "\\Deleted", 1));
            // Expunge runs for each message, so DeleteMails removes every message before flagging
            // the next.
            ActionSuccessful(_imap.Expunge());
        }

        public void DeleteMails(List<Email> emails)
        {
            foreach (var email in emails)
            {
                DeleteMail(email);
            }
        }

        public string LastErrorMessage => _imap == null ? string.Empty : ChilkatErrorHandler.GenerateError(_imap.LastErrorXml);

        public bool CanConnect => throw new NotImplementedException();

        public void Initialise(DomainObject settings)
        {
            throw new NotImplementedException();
        }

        public MailFolderListing ListFolders()
        {
            Connect();
            // An empty reference with "*" lists folders at every level of the hierarchy.
            Chilkat.Mailboxes mailboxes = _imap.ListMailboxes(string.Empty, "*");
            ActionSuccessful(mailboxes != null);
            // \Noselect marks a container folder that cannot be selected, and \Trash marks the
            // deleted-items folder.
            var folders = Enumerable.Range(0, mailboxes.Count).Select(i => new MailFolder
            {
                Name = mailboxes.GetName(i),
                Selectable = !mailboxes.HasFlag(i, "\\Noselect"),
                IsDeletedItems = mailboxes.HasFlag(i, "\\Trash")
            }).ToList();
            return new MailFolderListing(folders, _imap.SeparatorChar);
        }

        /// <summary>
        /// Records the highest handled UID as the position the next run starts after.
        /// </summary>
        public void Acknowledge(long uidValidity, IEnumerable<long> uids)
        {
            // An empty batch saves nothing, so the stored position stays put. Example: UIDs 105,
            // 101 and 110 store 110.
            if (uids.Any())
                _store.Save(uids.Max(), uidValidity, _popDto.Id, _settings.Folder);
        }

        /// <summary>
        /// A UIDL filter is used as given; otherwise the selector's criteria, narrowed by the From
        /// and Subject filters, are searched and bounded by the batch cap.
        /// </summary>
        private IList<long> GetUids(EmailConnectorFilter filter)
        {
            Connect();
            // An explicit list skips the read-position logic. Blank entries are dropped, the rest
            // are parsed as longs (non-numeric text throws FormatException) and duplicates are
            // removed.
            if (filter.UIDLFilter != null)
                return filter.UIDLFilter.Where(uid => !string.IsNullOrEmpty(uid)).Select(long.Parse).Distinct().ToList();

            // Load may return null when nothing is stored yet; the selector then gets no Position.
            var stored = _store.Load();
            // The stored position is paired with the live UidValidity and UidNext of the folder
            // selected in Connect, plus the preview and batch settings.
            var selection = ReadStateSelector.Select(new ReadStateRequest
            {
                Position = stored == null ? null : new ReadStatePosition { LastUid = stored.LastUid, UidValidity = stored.UidValidity, EmailServerId = stored.EmailServerId, Folder = stored.Folder },
                HasIdentity = _store.HasIdentity,
                EmailServerId = _popDto.Id,
                Folder = _settings.Folder,
                UidValidity = _imap.UidValidity,
                UidNext = _imap.UidNext,
                DesignMode = _settings.DesignMode,
                PreviewWindowDays = _settings.PreviewWindowDays,
                BatchCap = _settings.BatchCap,
                AsOf = DateTime.Now
            });
            // A position the selector asks to establish is saved before any search, so it stays
            // stored even when this run processes nothing.
            if (selection.EstablishAtUid.HasValue)
                _store.Save(selection.EstablishAtUid.Value, _imap.UidValidity, _popDto.Id, _settings.Folder);
            // ProcessNothing ends the call without a search.
            if (selection.Action == ReadStateAction.ProcessNothing)
                return new List<long>();

            // IMAP ANDs search keys separated by spaces, so the FROM and SUBJECT terms narrow the
            // selector's criteria; true returns UIDs.
            MessageSet found = _imap.Search(selection.SearchCriteria + Criteria("FROM", filter.FromFilter) + Criteria("SUBJECT", filter.SubjectFilter), true);
            ActionSuccessful(found != null);
            // Bound applies the selection's cap to the UIDs found.
            return selection.Bound(Enumerable.Range(0, found.Count).Select(found.GetId));
        }

        /// <summary>
        /// IMAP matches text anywhere in a header, so each part of a wildcard pattern is searched for.
        /// </summary>
        private static string Criteria(string key, string pattern)
        {
            if (string.IsNullOrEmpty(pattern))
                return string.Empty;
            // Example: SUBJECT with "Inv*Q1" yields SUBJECT "Inv" SUBJECT "Q1". Backslashes and
            // quotes are escaped so each part stays one quoted string, and a pattern made only of
            // wildcards adds nothing.
            return string.Concat(pattern.Split('*', '?').Where(part => part.Length > 0)
                .Select(part => " " + key + " \"" + part.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""));
        }

        private bool ActionSuccessful(bool success)
        {
            // Traces after every call, successful or not.
            WriteTrace();
            if (!success)
            {
                // Only a failure goes to the shared handler; the bool is still returned for
                // callers that check it.
                ChilkatErrorHandler.HandleChilkatResult(success, _imap);
            }
            return success;
        }

        private void WriteTrace()
        {
            _tracer.WriteTrace(TraceType.PlainText, TraceLevel.Trace, "ImapTrace", ChilkatErrorHandler.GenerateTextMessage(_imap.LastErrorText));
        }

        public void Dispose()
        {
            // Disposing closes any open session through Disconnect.
            Disconnect();
            GC.SuppressFinalize(this);
        }
    }
}
