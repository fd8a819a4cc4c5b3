/*
 * Reads emails from a mail server as a data source, yielding either each message body or each
 * attachment that matches a name filter as one record. GetData runs lazily from EOF or
 * IsValidController and fills _emails once; FetchNextBinaryData then walks that list with
 * _emailIndex and _attachmentIndex and sets _email, which GetField reads. Each fetch that finishes
 * a message can delete it from the server through a fresh connection. The Monitor property stores
 * or removes a MonitorEntity row keyed by job id and transform hash.
 */
namespace Pelrobex.Data.Transform {
    using Pelrobex.Utils;
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using System.Text;
    using Pelrobex.JobDefinition;
    using Pelrobex.Log;
    using Pelrobex.Resources;
    using Pelrobex.Utils.Entities;
    using Pelrobex.Utils.Mail;
    using Pelrobex.Utils.OM;

    public class EMailIOControllerAdapter : IOControllerAdapter {

        /// <summary>
        /// Subject, sender and attachment filters come from configuration in the constructor; the
        /// attachment filter is applied again locally in GetData.
        /// </summary>
        private EmailConnectorFilter _mailFilter = new EmailConnectorFilter();
        /// <summary>
        /// Position of the current email in _emails; in attachment mode it only advances after the
        /// last attachment of a message has been returned.
        /// </summary>
        private int _emailIndex;
        private int _numAttachments;
        private int _attachmentIndex;
        private bool _dataAsAttachment;
        private bool _deleteFromServer;

        /// <summary>
        /// Stores the last Attachment Index accessed. Used to query the correct attachment value.
        /// </summary>
        private int _lastReturnedAttachmentIndex;

        /// <summary>
        /// Email returned by the last fetch; GetField reads it, so a fetch must come before any
        /// field lookup.
        /// </summary>
        private Email _email;

        /// <summary>
        /// Null until GetData runs, which is how EOF and IsValidController know to load it.
        /// </summary>
        private List<Email> _emails;
        private TransformDefinition _tfmDef;

        #region Constructors

        public EMailIOControllerAdapter(TransformDefinition tfmDef, PropertyHelper controller)
            : base(tfmDef, controller) {
            _tfmDef = tfmDef;
            _dataAsAttachment = controller.GetProperty<bool>(GlobalResources.XML_ATTR_EMAIL_IO_DATA_AS_ATTACHMENT);
            _deleteFromServer = controller.GetProperty<bool>(GlobalResources.XML_ATTR_EMAIL_IO_DELETE_FROM_SERVER);
            _mailFilter.SubjectFilter = controller.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_SUBJECT_FILTER);
            _mailFilter.FromFilter = controller.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_FROM_FILTER);
            _mailFilter.AttachmentFilter = controller.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_ATTACH_FILTER);
        }

        #endregion Constructors

        #region Properties

        public override string CharacterEncoding {
            get { return _controller.GetProperty(GlobalResources.XML_ATTR_ENCODING_METHOD); }
            set { base.CharacterEncoding = value; }
        }

        public override List<string> ControllerFields {
            get {
                return new List<string> {
                    GlobalResources.EMAIL_FIELD_UIDL,
                    GlobalResources.EMAIL_FIELD_HEADER, 
                    GlobalResources.EMAIL_FIELD_FROM_ADDRESS,
                    GlobalResources.EMAIL_FIELD_TO_ADDRESSES,
                    GlobalResources.EMAIL_FIELD_CC_ADDRESSES,
                    GlobalResources.EMAIL_FIELD_SUBJECT,
                    GlobalResources.EMAIL_FIELD_BODY, 
                    GlobalResources.EMAIL_FIELD_ATTACHMENT
                };
            }
        }

        /// <summary>
        /// In attachment mode, EOF is true once _emailIndex has passed the last email, for example
        /// 2 emails and _emailIndex 2.
        /// </summary>
        public override bool EOF {
            get {
                // FetchNextBinaryData does not load emails itself, so this lazy load is what fills
                // the list before the first fetch.
                if (_emails == null)
                    GetData();

                // Nothing has been fetched
                if (_emails.Count == 0)
                    return true;

                // Fetching as attachments
                if (_dataAsAttachment) {
                    if (_emails.Count < _emailIndex + 1)
                        return true;

                    int numAtts = _emails.ElementAt(_emailIndex).Attachments.Count;
                    if (_lastReturnedAttachmentIndex == numAtts) {
                        return true;
                    }
                } else {
                    return _emails.Count < _emailIndex + 1;
                }

                return false;
            }
        }

        #endregion Properties

        /// <summary>
        /// Loads the emails if needed, then tests the server by connecting and disconnecting; any
        /// exception, including one from the lookup of the server settings, yields false.
        /// </summary>
        public override bool IsValidController() {
            if (_emails == null)
                GetData();

            IEmailServerController ctrlr;
            try {
                ctrlr = EmailServerControllerFactory.CreateEmailServerController(this.CreateSettings());
                ctrlr.Reconnect();
                ctrlr.Disconnect();
            } catch (Exception) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the cursors are reset; _emails is kept, so reading starts again over the same list
        /// without fetching from the server.
        /// </summary>
        public override void ResetController() {
            _attachmentIndex = 0;
            _emailIndex = 0;
            _lastReturnedAttachmentIndex = 0;
            _email = null;
        }

        /// <summary>
        /// Expects _emails to be loaded and _emailIndex in range; EOF should be checked before each
        /// call.
        /// </summary>
        public override byte[] FetchNextBinaryData() {
            if (_dataAsAttachment) {
                _email = _emails.ElementAt(_emailIndex);
                Attachments attachments = _email.Attachments;
                _numAttachments = attachments.Count;

                // Check there are attachments
                if (_numAttachments.Equals(0)) {
                    DeleteFromServer();
                    return null;
                }

                Attachment att = attachments.ElementAt(_attachmentIndex);

                // With two attachments, the first call returns attachment 0 and moves
                // _attachmentIndex to 1; the second returns attachment 1, moves to the next email,
                // resets _attachmentIndex to 0 and deletes the finished message.
                if (attachments.Count == _attachmentIndex + 1) {
                    _emailIndex++;
                    _lastReturnedAttachmentIndex = _attachmentIndex;
                    _attachmentIndex = 0;
                    DeleteFromServer();
                } else {
                    // Records which attachment was just returned, so GetField can report its name
                    // after the index has moved on.
                    _lastReturnedAttachmentIndex = _attachmentIndex;
                    _attachmentIndex++;
                }

                return att.Data;
            } else {
                _email = _emails.ElementAt(_emailIndex);
                // IsHtml is cleared before Body is read so that the text form of the body is
                // returned.
                _email.IsHtml = false;
                _emailIndex++;
                DeleteFromServer();

                // The body is encoded as UTF-8 here, and FetchNextTextData decodes it again with
                // the configured encoding.
                return Encoding.UTF8.GetBytes(_email.Body.Trim());
            }
        }

        /// <summary>
        /// Throws MissingConfigException when no encoding is configured, before any email is
        /// consumed.
        /// </summary>
        public override string FetchNextTextData() {
            string encoding = CharacterEncoding;
            if (string.IsNullOrEmpty(encoding))
                throw new MissingConfigException(GlobalResources.XML_ATTR_ENCODING_METHOD, _tfmDef.TransformId);

            return Pelrobex.Globalisation.EncodingTools.DecodeString(FetchNextBinaryData(), encoding);
        }

        public override void SetOption(string option, object value) {
        }

        public override string WriteDataSet(string text, Transaction transaction) {
            throw new NotImplementedException();
        }

        public override byte[] WriteDataSet(byte[] data, Transaction transaction) {
            throw new NotImplementedException();
        }

        public override R WriteDataSet<R, W>(W stream, Transaction transaction) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// An empty result list returns an empty string before _email is touched.
        /// </summary>
        public override string GetField(string field) {
            if(_emails.Count == 0)
                return String.Empty;

            Attachments attachments = _email.Attachments;
            // In attachment mode the attachment field gives the name of the attachment returned
            // last, not of the one that comes next.
            if (_dataAsAttachment && field == GlobalResources.EMAIL_FIELD_ATTACHMENT) {
                if (attachments.Count == 0)
                    return string.Empty;

                var attachment = attachments.ElementAt(_lastReturnedAttachmentIndex);
                return attachment.Name;
            }

            if ((attachments.Count < _lastReturnedAttachmentIndex) || (_emails.Count < _emailIndex))
                throw new InvalidOperationException(
                    string.Format(TransformRsrc.UNDERLYING_DATA_MISSING, field));

            if (field == GlobalResources.EMAIL_FIELD_SUBJECT)
                return _email.Subject;
            if (field == GlobalResources.EMAIL_FIELD_BODY)
                return _email.Body;
            if (field == GlobalResources.EMAIL_FIELD_CC_ADDRESSES)
                return _email.CC;
            // The from-address field is answered with the ReplyTo value of the email.
            if (field == GlobalResources.EMAIL_FIELD_FROM_ADDRESS)
                return _email.ReplyTo;
            if (field == GlobalResources.EMAIL_FIELD_HEADER)
                return _email.Header;
            if (field == GlobalResources.EMAIL_FIELD_TO_ADDRESSES)
                return _email.To;
            if (field == GlobalResources.EMAIL_FIELD_UIDL)
                return _email.Uidl;

            // Default.
            return String.Empty;
        }

        #region Transaction Members

        public override void BeginTransaction() {
            throw new NotImplementedException();
        }

        public override void Commit() {
            throw new NotImplementedException();
        }

        #endregion Transaction Members

        #region Private Methods

        /// <summary>
        /// Opens one connection, fetches with the subject and sender filters, then in attachment
        /// mode prunes the list before disconnecting.
        /// </summary>
        private void GetData() {
            var controller = EmailServerControllerFactory.CreateEmailServerController(this.CreateSettings());

            _emails = controller.RetrieveEmails(_mailFilter);

            // Filter again for attachments
            if (_dataAsAttachment) {
                List<Email> emailsToRemove = new List<Email>();
                foreach (var email in _emails) {
                    List<int> attachmentIndexesToRemove = new List<int>();
                    for (int i = 0; i < email.Attachments.Count; ++i) {
                        Attachment att = email.Attachments.ElementAt(i);

                        // An empty attachment filter keeps every attachment; otherwise names that
                        // fail the wildcard match are marked for removal.
                        if (_mailFilter.AttachmentFilter != string.Empty &&
                            !TextUtil.WildcardMatch(_mailFilter.AttachmentFilter, att.Name))
                            attachmentIndexesToRemove.Add(i);
                    }

                    // Indexes are removed from highest to lowest so that each removal does not
                    // shift the positions of those still to be removed.
                    attachmentIndexesToRemove.Reverse();
                    attachmentIndexesToRemove.ForEach(i => email.Attachments.Remove(email.Attachments[i]));

                    // Emails left with no matching attachments are dropped after the loop, since
                    // the list cannot change while it is being enumerated.
                    if (email.Attachments.Count == 0) {
                        emailsToRemove.Add(email);
                    }
                }
                emailsToRemove.ForEach(i => _emails.Remove(i));
            }

            controller.Disconnect();
        }

        /// <summary>
        /// Looks up the EmailServer record through the session builder, using the id stored in the
        /// host property; each call runs a new query.
        /// </summary>
        private EmailServer CreateSettings() {
            string emailServerId = _tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_HOST);
            return HibernateQuery.Retrieve<EmailServer>(
                SessionBuilderFactory.CurrentBuilder
                , emailServerId);
        }

        /// <summary>
        /// Opens a separate connection for each deletion when the delete flag is set, and removes
        /// the email held in _email.
        /// </summary>
        private void DeleteFromServer() {
            if (_deleteFromServer) {
                IEmailServerController ctrlr = EmailServerControllerFactory.CreateEmailServerController(
                    this.CreateSettings());
                ctrlr.DeleteMail(_email);
                ctrlr.Disconnect();
            }
        }

        #endregion Private Methods

        #region Monitor Member

        /// <summary>
        /// Function that identifies whether this element supports the Monitor function.
        /// </summary>
        public override bool SupportsMonitor {
            get { return true; }
        }

        /// <summary>
        /// Monitor flag indicating whether job should be started.
        /// </summary>
        public override bool Monitor {
            // A monitor exists when exactly one row matches; GetMonitor throws if more than one
            // does.
            get { return this.GetMonitor() != null; }

            set {
                if (value) {
                    // Add monitor entry
                    if (this.GetMonitor() == null) {
                        new MonitorEntity {
                            Enabled = true,
                            JobId = _tfmDef.JobDefinition.JobId,
                            TfmHash = _tfmDef.HashCode,
                            Type = IOControllerType.eEmailController
                        }.Save();

                        // Setting up a monitor also limits the job to one concurrent instance.
                        _tfmDef.JobDefinition.ConcurrentInstances = 1;
                    } else
                        throw new Exception(
                            string.Format(TransformRsrc.MONITOR_ALREADY_EXISTS
                                , _tfmDef.HashCode, _tfmDef.JobDefinition.JobId));
                } else {
                    // Remove monitor entry
                    var monitor = this.GetMonitor();
                    if (monitor != null)
                        monitor.Delete();
                }
            }
        }

        /// <summary>
        /// Matches rows on both job id and transform hash; no match gives null, one gives that
        /// entity, and more than one throws.
        /// </summary>
        private MonitorEntity GetMonitor() {
            var query = HibernateQuery.Query<MonitorEntity>(SessionBuilderFactory.CurrentBuilder)
                .Where(m => m.JobId == _tfmDef.JobDefinition.JobId
                    && m.TfmHash == _tfmDef.HashCode);

            if (query.ToList().Count == 1)
                return query.First();
            else if (query.ToList().Count > 1)
                throw new Exception(string.Format(TransformRsrc.MONITOR_NOT_UNIQUE_ERROR
                    , this._tfmDef.HashCode, this._tfmDef.JobDefinition.JobId));

            return null;
        }

        #endregion
    }
}
