/*
 * Reads messages from a mail server as a data source. GetData fetches them through a controller
 * from the injected factory, using the configured subject, sender and attachment filters, and
 * caches them in _emails. Callers then alternate EOF with FetchNextBinaryData or
 * FetchNextTextData, which walk the cache either one attachment at a time or one message body at a
 * time. GetField reads values from the message last fetched. Once a message is consumed it is
 * deleted from the server if that is configured. The mediator stores two separate pieces of state
 * for this job and transform: a monitor record and a read position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MediatR;

using Pelrobex.Data.Model.Monitor;
using Pelrobex.Data.Repository.Monitor;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Mail;

namespace Pelrobex.Data.Transform.IOControllers
{
    [IOControllerType(IOControllerType.eEmailController)]
    public class EMailIOControllerAdapter : IOControllerAdapter
    {
        #region constants
        /// <summary>
        /// Field keys accepted by GetField, which compares them by exact string equality with the
        /// requested field name.
        /// </summary>
        public const string EMAIL_FIELD_ATTACHMENT = "EML.Attachment";
        public const string EMAIL_FIELD_BODY = "EML.Body";
        public const string EMAIL_FIELD_CC_ADDRESSES = "EML.CCAdresses";
        public const string EMAIL_FIELD_FROM_ADDRESS = "EML.FromAddress";
        public const string EMAIL_FIELD_HEADER = " EML.Header";
        public const string EMAIL_FIELD_SUBJECT = "EML.Subject";
        public const string EMAIL_FIELD_TO_ADDRESSES = "EML.ToAddresses";
        public const string EMAIL_FIELD_UIDL = "EML.Uidl";
        #endregion
        #region members
        private readonly IEmailServerControllerFactory _emailServerFactory;
        private readonly IMediator _mediator;
        #endregion

        #region constructor
        /// <summary>
        /// Index in _emails of the next message to fetch; it advances only after a message's body,
        /// or its last attachment, has been returned.
        /// </summary>
        private int _emailIndex;
        private int _numAttachments;
        /// <summary>
        /// Index of the next attachment to return within the current message; it goes back to 0
        /// when the cursor moves to the next message.
        /// </summary>
        private int _attachmentIndex;
        private bool _dataAsAttachment;
        private bool _deleteFromServer;
        /// <summary>
        /// Index of the attachment most recently returned; GetField reads it for the attachment
        /// name and EOF compares it with the attachment count.
        /// </summary>
        private int _lastReturnedAttachmentIndex;
        /// <summary>
        /// Message most recently fetched; GetField reads from it and DeleteFromServer deletes it.
        /// </summary>
        private Email _email;
        /// <summary>
        /// Loaded once by GetData; it stays null until EOF or IsValidController triggers the load,
        /// and ResetController does not clear it.
        /// </summary>
        private List<Email> _emails;
        /// <summary>
        /// Filled from controller properties in the constructor and passed to the server on
        /// retrieval; GetData also applies the attachment filter locally.
        /// </summary>
        private EmailConnectorFilter _mailFilter = new EmailConnectorFilter();
        public override List<string> ControllerFields { get; } = new List<string>() { EMAIL_FIELD_UIDL, EMAIL_FIELD_HEADER,
            EMAIL_FIELD_FROM_ADDRESS, EMAIL_FIELD_TO_ADDRESSES,  EMAIL_FIELD_CC_ADDRESSES,  EMAIL_FIELD_SUBJECT,
            EMAIL_FIELD_BODY, EMAIL_FIELD_ATTACHMENT };

        public override bool SupportsMonitor { get; } = true;

        public EMailIOControllerAdapter(TransformDefinition tfmDef, PropertyHelper controller, ITransformAuditController auditController, IEmailServerControllerFactory emailServerFactory, IMediator mediator) :
            base(tfmDef, controller, auditController)
        {
            _emailServerFactory = emailServerFactory;
            _mediator = mediator;
            // All settings are read once here, so later changes to the controller properties do
            // not affect filtering or deletion.
            _dataAsAttachment = controller.GetProperty<bool>(GlobalResources.XML_ATTR_EMAIL_IO_DATA_AS_ATTACHMENT);
            _deleteFromServer = controller.GetProperty<bool>(GlobalResources.XML_ATTR_EMAIL_IO_DELETE_FROM_SERVER);
            _mailFilter.SubjectFilter = controller.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_SUBJECT_FILTER);
            _mailFilter.FromFilter = controller.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_FROM_FILTER);
            _mailFilter.AttachmentFilter = controller.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_ATTACH_FILTER);
        }
        #endregion

        #region properties
        /// <summary>
        /// Every get reads the encoding from the controller configuration; a set goes to the base
        /// implementation.
        /// </summary>
        public override string CharacterEncoding
        {
            get
            {
                return _controller.GetProperty(GlobalResources.XML_ATTR_ENCODING_METHOD);
            }
            set
            {
                base.CharacterEncoding = value;
            }
        }

        public override bool EOF
        {
            get
            {
                // Loading is lazy, so the first EOF check contacts the server.
                if (_emails == null)
                {
                    GetData();
                }
                if (_emails.Count == 0)
                {
                    return true;
                }
                if (_dataAsAttachment) //either this file is finished and/or we have no more files to retrieve
                {
                    // True once _emailIndex has moved past the last message; for example, with 2
                    // messages and _emailIndex at 2, EOF is true.
                    if (_emails.Count < _emailIndex + 1)
                    {
                        return true;
                    }
                    else
                    {
                        // Otherwise it compares the last returned attachment index with the
                        // attachment count of the message at _emailIndex.
                        Attachments attachments = _emails.ElementAt(_emailIndex).Attachments;
                        return (_lastReturnedAttachmentIndex == attachments.Count);
                    }

                }
                else
                {
                    return (_emails.Count < _emailIndex + 1);
                }
            }
        }
        #endregion

        #region public methods
        public override bool IsValidController()
        {
            // GetData runs outside the try, so a failure while loading propagates instead of
            // returning false.
            if (_emails == null)
            {
                GetData();
            }
            try
            {
                //Check that we can get messages (which should have been done with getdata but just in case) and disconnect
                IEmailServerController emailController = CreateEmailController();
                emailController.Reconnect();
                emailController.Disconnect();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Rewinds the cursor over the cached messages without fetching them again; the transaction
        /// argument is not used.
        /// </summary>
        public override void ResetController(Transaction transaction)
        {
            _attachmentIndex = 0;
            _emailIndex = 0;
            _lastReturnedAttachmentIndex = 0;
            _email = null;
        }

        /// <summary>
        /// Does not call GetData itself, so _emails must already have been loaded by EOF or
        /// IsValidController.
        /// </summary>
        public override byte[] FetchNextBinaryData()
        {
            if (_dataAsAttachment)
            {
                _email = _emails.ElementAt(_emailIndex);
                Attachments attachments = _email.Attachments;
                _numAttachments = attachments.Count;
                // In this mode GetData already drops messages with no attachments; here the
                // message is only deleted and null returned, without moving _emailIndex.
                if (_numAttachments == 0)
                {
                    DeleteFromServer();
                    return null;
                }
                else
                {
                    Attachment attachment = attachments.ElementAt(_attachmentIndex);
                    // For a message with 3 attachments, successive calls return indices 0, 1 and
                    // 2. On the third call Count 3 equals 2 + 1, so the cursor moves to the next
                    // message, the attachment index returns to 0 and the finished message is
                    // deleted if deletion is on.
                    if (attachments.Count == _attachmentIndex + 1) //last attachment
                    {
                        _emailIndex++;
                        _lastReturnedAttachmentIndex = _attachmentIndex;
                        _attachmentIndex = 0;
                        DeleteFromServer();
                    }
                    else
                    {
                        _lastReturnedAttachmentIndex = _attachmentIndex;
                        _attachmentIndex++;
                    }
                    return attachment.Data;
                }
            }
            else
            {
                // In body mode each call consumes a whole message and returns its trimmed body as
                // UTF-8 bytes, whatever CharacterEncoding is set to.
                _email = _emails.ElementAt(_emailIndex);
                _email.IsHtml = false;
                _emailIndex++;
                DeleteFromServer();
                return Encoding.UTF8.GetBytes(_email.Body.Trim()); 

            }

        }

        public override string FetchNextTextData()
        {
            string encoding = CharacterEncoding;
            // A missing encoding is treated as a configuration error, not as an empty result.
            if(string.IsNullOrEmpty(encoding))
            {
                throw new MissingConfigException(GlobalResources.XML_ATTR_ENCODING_METHOD, _tfmDef.TransformId);
            }
            // Decodes the bytes of the next attachment or body with the configured encoding.
            return Globalisation.EncodingTools.DecodeString(FetchNextBinaryData(), encoding);
        }

        /// <summary>
        /// Options are ignored.
        /// </summary>
        public override void SetOption(string option, object value)
        {
            return;
        }

        public override string WriteDataSet(string text, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        public override byte[] WriteDataSet(byte[] data, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        public override R WriteDataSet<R, W>(W stream, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads from the message set by the last fetch, so it follows a FetchNext call; with no
        /// cached messages it returns an empty string.
        /// </summary>
        public override string GetField(string field)
        {
            if (_emails.Count == 0)
            {
                return string.Empty;
            }
            Attachments attachments = _email.Attachments;
            // The attachment name comes from the index last returned, so it names the data the
            // caller has just received.
            if (_dataAsAttachment && field == EMAIL_FIELD_ATTACHMENT)
            {

                return attachments.Count == 0
                    ? string.Empty
                    : attachments.ElementAt(_lastReturnedAttachmentIndex).Name;
            }
            else if (attachments.Count < _lastReturnedAttachmentIndex
                || _emails.Count < _emailIndex)
            {
                // Thrown when the cursor indices lie beyond the cached data.
                throw new InvalidOperationException(string.Format(TransformRsrc.UNDERLYING_DATA_MISSING, field));
            }
            else
            {
                if (field == EMAIL_FIELD_SUBJECT)
                {
                    return _email.Subject;
                }
                else if (field == EMAIL_FIELD_BODY)
                {
                    return _email.Body;
                }
                else if (field == EMAIL_FIELD_CC_ADDRESSES)
                {
                    return _email.CC;
                }
                else if (field == EMAIL_FIELD_FROM_ADDRESS)
                {
                    return _email.ReplyTo;
                }
                else if (field == EMAIL_FIELD_HEADER)
                {
                    return _email.Header;
                }
                else if (field == EMAIL_FIELD_TO_ADDRESSES)
                {
                    return _email.To;
                }
                else if (field == EMAIL_FIELD_UIDL)
                {
                    return _email.Uidl;
                }
                else
                {
                    // Unknown fields, and the attachment field in body mode, yield an empty
                    // string.
                    return string.Empty;
                }
            }
        }

        public override void BeginTransaction()
        {
            throw new NotImplementedException();
        }

        public override void Commit()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Fetches all matching messages over one connection and, in attachment mode, prunes them
        /// to what the attachment filter allows.
        /// </summary>
        private void GetData()
        {
            IEmailServerController emailController = CreateEmailController();
            _emails = emailController.RetrieveEmails(_mailFilter);
            if (_dataAsAttachment)
            {
                List<Email> emailToRemove = new List<Email>();
                foreach (Email email in _emails)
                {
                    List<int> attIndicesToRemove = new List<int>();
                    for (int i = 0; i < email.Attachments.Count; i++)
                    {
                        Attachment att = email.Attachments.ElementAt(i);
                        // An empty attachment filter keeps every attachment.
                        if (_mailFilter.AttachmentFilter != String.Empty)
                        {
                            if (!TextUtil.WildcardMatch(_mailFilter.AttachmentFilter, att.Name))
                            {
                                attIndicesToRemove.Add(i);
                            }
                        }
                    }
                    // Removing from the highest index down keeps each lower collected index
                    // pointing at the same attachment; for example, indices 1 and 3 of five are
                    // removed as 3, then 1.
                    attIndicesToRemove.Reverse();
                    attIndicesToRemove.ForEach((i) => email.Attachments.Remove(email.Attachments[i]));
                    // A message left with no attachments has nothing to fetch in this mode, so it
                    // is dropped. The removal waits until after the loop because _emails is being
                    // enumerated.
                    if(email.Attachments.Count == 0)
                    {
                        emailToRemove.Add(email);
                    }

                }
                emailToRemove.ForEach(i => _emails.Remove(i));
            }
            emailController.Disconnect();
        }



        public override bool SupportsReadPosition => true;

        /// <summary>
        /// The position the job's runs have read this transform's mailbox to; null before the first run.
        /// </summary>
        public override Pelrobex.JobDefinition.Model.WriterSetup.ReadPositionDto ReadPosition
        {
            get
            {
                // The store is keyed by job id and transform hash, so each transform of a job
                // keeps its own position.
                var state = CreateReadPositionStore().Load();
                return state == null ? null : new Pelrobex.JobDefinition.Model.WriterSetup.ReadPositionDto { LastUid = state.LastUid, LastRead = state.LastRead };
            }
        }

        /// <summary>
        /// With no stored position the next run starts after the newest message in the mailbox.
        /// </summary>
        public override void DiscardReadPosition()
        {
            CreateReadPositionStore().Delete();
        }

        /// <summary>
        /// A stored last UID of 0: the next run reads every message of the mailbox.
        /// </summary>
        public override void ResetReadPositionToStart()
        {
            var store = CreateReadPositionStore();
            var state = store.Load();
            // Keeps the stored UID validity, server and folder, falling back to 0 and the
            // configured host and folder when nothing is stored yet; only the last UID is changed.
            store.Save(0, state?.UidValidity ?? 0,
                state?.EmailServerId ?? _tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_HOST),
                state?.Folder ?? _tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_FOLDER));
        }

        /// <summary>
        /// Creates a new store on every call; the adapter itself caches no position.
        /// </summary>
        private ReadPositionStore CreateReadPositionStore()
        {
            return new ReadPositionStore(_mediator, _tfmDef.JobDefinition.JobId, _tfmDef.HashCode);
        }

        /// <summary>
        /// Returns a new server controller on each call, addressed by the configured host property
        /// and tracing under this transform's id; callers disconnect it themselves.
        /// </summary>
        private IEmailServerController CreateEmailController()
        {
            string emailAddress = _tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_HOST);
            return _emailServerFactory.CreateEmailServerController(
                emailAddress,
                TransformAuditController.CreateSlimTrace(_tfmDef.TransformId));
        }

        /// <summary>
        /// Does nothing unless deletion is configured; otherwise it opens a separate connection for
        /// each deletion and closes it again.
        /// </summary>
        private void DeleteFromServer()
        {
            if (_deleteFromServer)
            {
                IEmailServerController emailController = CreateEmailController();
                emailController.DeleteMail(_email);
                emailController.Disconnect();
            }
        }
        #endregion

        public override bool Monitor
        {
            // True only when exactly one enabled monitor matches this job and transform;
            // GetMonitor throws if there are several.
            get => GetMonitor() != null;
            set
            {
                if (value)
                {
                    // Adding a monitor when one already exists is an error, not a no-op.
                    if (GetMonitor() == null)
                    {
                        MonitorDto monitor = new MonitorDto
                        {
                            Enabled = true,
                            JobId = _tfmDef.JobDefinition.JobId,
                            TfmHash = _tfmDef.HashCode,
                            Type = IOControllerType.eEmailController
                        };
                        // RunSync blocks until the mediator finishes.
                        AsyncHelpers.RunSync<MonitorDto>(async () => await _mediator.Send(new AddUpdateCommand(monitor)));
                        // A monitored job is limited to one concurrent instance.
                        _tfmDef.JobDefinition.ConcurrentInstances = 1;
                    }
                    else
                    {
                        throw new Exception(string.Format(TransformRsrc.MONITOR_ALREADY_EXISTS, 
                            _tfmDef.HashCode, 
                            _tfmDef.JobDefinition.JobId));
                    }
                }
                else
                {
                    // Turning monitoring off when no monitor exists does nothing.
                    MonitorDto monitor = GetMonitor();
                    if (monitor != null)
                    {
                        AsyncHelpers.RunSync<bool>(async () => await _mediator.Send(new DeleteCommand(monitor.MonitorId)));
                    }
                }
            }
        }

        private MonitorDto GetMonitor()
        {
            // Loads every monitor and filters in memory. Disabled monitors are ignored, so they
            // neither count as a match nor trigger the uniqueness error.
            List<MonitorDto> monitors = AsyncHelpers.RunSync<IEnumerable<MonitorDto>>(async () => await _mediator.Send(new GetAllRequest()))
                .Where(m => m.JobId == _tfmDef.JobDefinition.JobId && m.TfmHash == _tfmDef.HashCode && m.Enabled).ToList();
            if(monitors.Count == 1)
            {
                return monitors.First();
            }
            else if(monitors.Count > 1)
            {
                throw new Exception(string.Format(TransformRsrc.MONITOR_NOT_UNIQUE_ERROR, _tfmDef.HashCode, _tfmDef.JobDefinition.JobId));
            }


            return null;
        }
    }
}
