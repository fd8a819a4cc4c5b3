/*
 * Runs one email task chosen by an option: it sends mail over SMTP, deletes mail from a mail
 * server, or downloads attachments into a folder. The constructor reads the options and builds
 * only the server controller and settings that the chosen action needs. ProcessAsync then switches
 * on the same action value, so the two switches must stay in step. Sending takes one of three
 * paths: one email per segment record, one email over all transactions, or no transactions with
 * the options used literally. In every path the audit error action decides what happens on
 * failure: abort rethrows, and reject or continue log the error and carry on.
 */
#region using

using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Mail;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace Pelrobex.Data.Transform
{
    [TransformType(TransformType=TransformTypes.eTaskEmail)]
    public class TransformTaskEmail : ITransformController, IDisposable
    {
        private const string DEFAULT_STRING_REPLACEMENT = "";

        private List<string> _attachments;
        /// <summary>
        /// UIDs already put into a delete filter during this instance's life. The list is shared by
        /// every record that DeleteMail visits, so a UID produced by several records is sent to the
        /// server only once.
        /// </summary>
        private readonly List<string> _processedUIDs = new List<string>();
        private PropertyHelper _options;
        private eEmailTaskAction _eActionType;
        private IEmailServerController _popServer;
        private ITransformAuditController _auditController;
        private List<string> _body;
        private string _emailBCC;
        private string _emailCC;
        private string _emailFrom;
        private ISmtpServer _smtpServer;
        private string _emailTo;
        private bool _embedMime;
        private eTransformErrorAction _errAction;
        /// <summary>
        /// Set once in the constructor from the definition's record count. It decides whether
        /// CreateSend builds the task list generator and which send path SendMail takes.
        /// </summary>
        private bool _hasTransactionRecords;
        private bool _sendNoData;
        private bool _individualEmails;
        /// <summary>
        /// Record id used to split the data into one email or delete pass per record. An empty
        /// value means no segmentation. A null value passes the != string.Empty test in SendMail
        /// and so takes the segmented path, where InitialiseTransactionSelector falls back to the
        /// top record.
        /// </summary>
        private string _segmentBy;
        private string _subject;
        /// <summary>
        /// Built only when there are transaction records. The two transactional send paths depend
        /// on it, and SendMail only reaches them under that same condition.
        /// </summary>
        private TransformTaskListGenerator _taskListGenerator;
        private TransformDefinition _tfmDef;
        private string _tfmId;
        private TransactionFactory _tranFactory;

        private readonly TransactionalFile _transactionalFile;
        private readonly ISmtpServerFactory _smtpServerFactory;
        private readonly IEmailServerControllerFactory _popServerFactory;
        private readonly IEmailFactory _emailFactory;
        private bool _useInternalStylesheet;
        private IFileSystem _fileSystem;
        /// <summary>
        /// Stored by ProcessAsync so that the per-item loops can check for cancellation between
        /// records and emails.
        /// </summary>
        private CancellationToken _cancellationToken;

        public TransformTaskEmail(TransformDefinition inputDefinition,
                                    ITransformAuditController auditController,
                                    TransactionFactory transactionFactory,
                                    bool designMode,
                                    TransactionalFile transactionalFile,
                                    ISmtpServerFactory smtpServerFactory,
                                    IEmailServerControllerFactory popServerFactory,
                                    IFileSystem fileSystem,
                                    IEmailFactory emailFactory)
        {
            _tranFactory = transactionFactory;
            _fileSystem = fileSystem;
            _emailFactory = emailFactory;
            _transactionalFile = transactionalFile;
            _smtpServerFactory = smtpServerFactory;
            _popServerFactory = popServerFactory;
            // The definition, and everything read from it below, comes from the transaction
            // factory rather than from the inputDefinition argument.
            _tfmDef = transactionFactory.TransformDefinition;
            _errAction = _tfmDef.AuditDefinition.ErrorAction;
            _tfmId = _tfmDef.TransformId;
            _auditController = auditController;
            _options = _tfmDef.Options;
            _segmentBy = _options.GetProperty(GlobalResources.TASK_EML_SEGMENT_DATA_BY_OPT);
            _individualEmails = _options.GetProperty<bool>(GlobalResources.TASK_EML_INDIVIDUAL_EMAILS_OPT);
            _eActionType = _options.GetProperty<eEmailTaskAction>(GlobalResources.TASK_EML_TASKTYPE_OPT);
            // Records the definition's record count as a flag before the action switch runs,
            // because CreateSend reads it.
            _hasTransactionRecords = _tfmDef.TransformRecordCount() > 0;

            // Builds only the resources for the chosen action. An action value outside these three
            // cases creates nothing, and ProcessAsync likewise does nothing for it.
            switch (_eActionType)
            {
                case eEmailTaskAction.eSendMail:
                    CreateSend();
                    break;

                case eEmailTaskAction.eDeleteMail:
                    CreateDelete();
                    break;

                case eEmailTaskAction.eRetrieveMail:
                    CreateRetrieve();
                    break;
            }
        }

        /// <summary>
        /// All work runs synchronously before the completed task is returned. A cancellation, or an
        /// error rethrown under the abort action, is therefore thrown from this call itself rather
        /// than stored in a faulted task.
        /// </summary>
        public Task ProcessAsync(CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;
            _cancellationToken.ThrowIfCancellationRequested();

            switch (_eActionType)
            {
                case eEmailTaskAction.eSendMail:
                    SendMail();
                    break;

                case eEmailTaskAction.eDeleteMail:
                    DeleteMail();
                    break;

                case eEmailTaskAction.eRetrieveMail:
                    RetrieveMail();
                    break;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// creates the works for sending emails
        /// </summary>
        private void CreateSend()
        {
            // The SMTP controller is chosen by the system id option and is given a slim trace tied
            // to this transform id.
            _smtpServer = _smtpServerFactory.CreateSmtpServerController(_tfmDef.Options.GetProperty(GlobalResources.TASK_EML_SYSID_OPT), _auditController.CreateSlimTrace(_tfmId));
            _emailFrom = _options.GetProperty(GlobalResources.TASK_EML_FROM_OPT);
            _emailTo = _options.GetProperty(GlobalResources.TASK_EML_TO_OPT);
            _emailCC = _options.GetProperty(GlobalResources.TASK_EML_CC_OPT);
            _emailBCC = _options.GetProperty(GlobalResources.TASK_EML_BCC_OPT);
            _subject = _options.GetProperty(GlobalResources.TASK_EML_SUBJECT);
            _sendNoData = _options.GetProperty<bool>(GlobalResources.TASK_EML_SEND_NO_DATA_OPT);
            _useInternalStylesheet = _options.GetProperty<bool>(GlobalResources.TASK_EML_USE_INTERAL_CSS_OPT);
            // The embed option is read only when it is present; otherwise the field keeps its
            // default of false.
            if (_options.HasProperty(GlobalResources.TASK_EML_EMBED_MIME_OPT))
            {
                _embedMime = _options.GetProperty<bool>(GlobalResources.TASK_EML_EMBED_MIME_OPT);
            }

            // Body lines and attachment entries are kept as raw statements. The transactional
            // paths expand them per send, while ProcessNoTransactions uses them as they are.
            _body = _options.GetPropertyList(GlobalResources.TASK_EML_BODY);
            _attachments = _options.GetPropertyList(GlobalResources.TASK_EML_ATTACHMENTS_OPT);

            if (_hasTransactionRecords)
            {
                _taskListGenerator = new TransformTaskListGenerator(_body, true, _tranFactory);
            }
        }

        /// <summary>
        /// creates the works for deleting emails
        /// </summary>
        private void CreateDelete()
        {
            string sysId = _tfmDef.Options.GetProperty(GlobalResources.TASK_EML_SYSID_OPT);
            _popServer = _popServerFactory.CreateEmailServerController(sysId, _auditController.CreateSlimTrace(_tfmId));
        }

        /// <summary>
        /// creates the works for retrieving emails
        /// </summary>
        private void CreateRetrieve()
        {
            string sysId = _tfmDef.Options.GetProperty(GlobalResources.TASK_EML_SYSID_OPT);
            _popServer = _popServerFactory.CreateEmailServerController(sysId, _auditController.CreateSlimTrace(_tfmId));
            string pathToStore = _options.GetProperty(GlobalResources.TASK_EML_FILE_SAVE_OPT);
            // The save folder is checked at construction time. An empty path or a directory that
            // does not exist throws MissingFieldException before any mail is touched.
            if (string.IsNullOrEmpty(pathToStore) || !_fileSystem.Directory.Exists(pathToStore))
            {
                throw new MissingFieldException(string.Format(TransformRsrc.EML_DOWNLOAD_OUTPUT_DIR_REQUIRED, pathToStore));
            }
        }

        /// <summary>
        /// send an email
        /// </summary>
        private void SendMail()
        {
            // Example: with records present and _segmentBy set to "Order", one email is sent per
            // Order record. With records present and _segmentBy empty, one combined email is sent.
            // With no records, ProcessNoTransactions runs whatever _segmentBy and _sendNoData
            // hold.
            if (_hasTransactionRecords && _segmentBy != string.Empty)
            {
                if (ShouldProcess()) { ProcessUsingSegmentedTransaction(); }
            }
            else if (_hasTransactionRecords && _segmentBy == string.Empty)
            {
                if (ShouldProcess()) { ProcessUsingNonSegmentedTransaction(); }
            }
            else
            {
                ProcessNoTransactions();
            }
        }

        /// <summary>
        /// deletes an email
        /// </summary>
        private void DeleteMail()
        {
            // An empty _segmentBy makes the selector fall back to the top record definition, so
            // deletes then run once per top-level record.
            TransactionSelector tranSelector = InitialiseTransactionSelector(_segmentBy);

            while (!tranSelector.EOF)
            {
                // Each successful Read exposes the next record through Item and Context, which are
                // used for auditing and for the delete filter.
                while (tranSelector.Read())
                {
                    _cancellationToken.ThrowIfCancellationRequested();
                    _auditController.OnProcess(_tfmId, tranSelector.Item);
                    ProcessTransactionalDelete(tranSelector);
                }
            }
        }

        /// <summary>
        /// process an individual delete
        /// </summary>
        /// <param name="tranSelector">The transaction selector used</param>
        private void ProcessTransactionalDelete(TransactionSelector tranSelector)
        {
            try
            {
                // Errors are handled per record. Abort rethrows out of DeleteMail, while the other
                // two actions log the error against this record and let the loop move on to the
                // next one.
                TransactionContext itemContext = tranSelector.Context;
                List<Email> emails = GenerateMatchingEmails(itemContext);
                foreach (Email email in emails)
                {
                    // Every email that matches is deleted and audited against the same record, so
                    // one record that matches three emails produces three OnDelete entries.
                    _popServer.DeleteMail(email);
                    _auditController.OnDelete(_tfmId, tranSelector.Item);
                }
            }
            catch (Exception ex)
            {

                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        LogError(ex, tranSelector.Item);
                        break;

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        LogError(ex, tranSelector.Item);
                        break;
                }
            }
        }

        /// <summary>
        /// downloads emails that match the filter from the options
        /// </summary>
        private void RetrieveMail()
        {
            string addressFilter = _options.GetProperty(GlobalResources.TASK_EML_ADDRESS_FLTR_OPT);
            string subjectFilter = _options.GetProperty(GlobalResources.TASK_EML_SUBJECT_FLTR_OPT);
            string pathToStore = _options.GetProperty(GlobalResources.TASK_EML_FILE_SAVE_OPT);
            bool deleteFromServer = _options.GetProperty<bool>(GlobalResources.TASK_EML_DEL_SVR_OPT);
            string attachmentsFilter = _options.GetProperty(GlobalResources.TASK_EML_ATTACH_FLTR_OPT);
            // The wildcard is consulted only when an attachment filter is configured. With no
            // filter, every attachment of every retrieved email is saved.
            bool useWildcard = (!string.IsNullOrEmpty(attachmentsFilter));

            try
            {
                EmailConnectorFilter connectorFilter = new EmailConnectorFilter { FromFilter = addressFilter, SubjectFilter = subjectFilter };
                _popServer.Connect();
                List<Email> emails = _popServer.RetrieveEmails(connectorFilter);

                Wildcard wildCard = new Wildcard(attachmentsFilter);

                foreach (Email email in emails)
                {
                    _cancellationToken.ThrowIfCancellationRequested();

                    foreach (Attachment attachment in email.Attachments)
                    {
                        if (useWildcard)
                        {
                            if (wildCard.IsMatch(attachment.Name))
                            {
                                SaveAttachment(attachment, pathToStore);
                            }
                        }
                        else
                        {
                            SaveAttachment(attachment, pathToStore);
                        }
                    }

                    // The email is deleted only after all of its attachments have been written. A
                    // failure while saving therefore keeps that email on the server.
                    if (deleteFromServer)
                    {
                        DeleteMail(email);
                    }
                }
            }
            catch (Exception ex)
            {
                // The try block wraps the whole retrieval, so under reject or continue the first
                // failure ends the run. It is then written to the transform-level audit log rather
                // than handled per email.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        LogError(ex);
                        break;

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        LogError(ex);
                        break;
                }
            }
        }

        /// <summary>
        /// determines the emails that match the options and keywords from the current transaction
        /// </summary>
        /// <param name="itemContext">the current transaction</param>
        /// <returns>a list of matching emails</returns>
        private List<Email> GenerateMatchingEmails(TransactionContext itemContext)
        {
            TransformTaskListGenerator tmp;
            EmailConnectorFilter emailFilter = new EmailConnectorFilter();
            // The sender filter comes from the same From option that the send action uses, and all
            // three values are statements expanded against the current record.
            string uidlFilter = _options.GetProperty(GlobalResources.TASK_EML_UIDL_OPT);
            string addressFilter = _options.GetProperty(GlobalResources.TASK_EML_FROM_OPT);
            string subjectFilter = _options.GetProperty(GlobalResources.TASK_EML_SUBJECT_FLTR_OPT);

            // When a UIDL statement is configured it takes precedence, and the sender and subject
            // filters are ignored.
            if (!string.IsNullOrEmpty(uidlFilter))
            {
                tmp = new TransformTaskListGenerator(uidlFilter, _tranFactory, itemContext);

                List<string> tmpResultSet = tmp.GenerateResultList();
                List<string> temp = new List<string>();

                // Example: if record 1 yields UIDs [A, B] and record 2 yields [B, C], then the
                // second filter gets only [C]. When every UID has already been processed, an empty
                // list is returned without querying the server.
                for (int i = 0; i < tmpResultSet.Count; i++)
                {
                    string uid = tmpResultSet[i];
                    if (!_processedUIDs.Contains(uid))
                    {
                        temp.Add(uid);
                        _processedUIDs.Add(uid);
                    }
                }
                if (temp.Count == 0) { return new List<Email>(); }
                emailFilter.UIDLFilter = temp;
            }
            else
            {
                tmp = new TransformTaskListGenerator(addressFilter, _tranFactory, itemContext);
                // Only the first result of each statement is used. An empty result makes the [0]
                // index throw, and ProcessTransactionalDelete then handles that under the error
                // action.
                emailFilter.FromFilter = tmp.GenerateResultList()[0];

                tmp = new TransformTaskListGenerator(subjectFilter, _tranFactory, itemContext);
                emailFilter.SubjectFilter = tmp.GenerateResultList()[0];
            }

            return _popServer.RetrieveEmails(emailFilter);
        }

        /// <summary>
        /// writes a downloaded attachment into the save folder, using only the file name part of its name
        /// </summary>
        /// <param name="attachment">The attachment to write</param>
        /// <param name="pathToStore">The folder to write to</param>
        private void SaveAttachment(Attachment attachment, string pathToStore)
        {
            // Backslashes are turned into forward slashes so that GetFileName strips directory
            // parts written with either separator. For example, "..\docs\report.pdf" becomes
            // "report.pdf".
            string name = _fileSystem.Path.GetFileName((attachment.Name ?? string.Empty).Replace('\\', '/'));
            // A name that is empty, whitespace, "." or ".." after stripping is skipped without
            // error.
            if (string.IsNullOrWhiteSpace(name) || name.Trim() == "." || name.Trim() == "..")
            {
                return;
            }
            // The final file path is produced by the transactional file helper from the stripped
            // name and the save folder.
            _fileSystem.File.WriteAllBytes(_transactionalFile.GenerateFileName(name, false, pathToStore, false), attachment.Data);
        }

        /// <summary>
        /// deletes the email specified
        /// </summary>
        /// <param name="mail">The email we want to delete</param>
        private void DeleteMail(Email mail)
        {
            _popServer.DeleteMail(mail);
        }

        /// <summary>
        /// sends the email without a transaction context
        /// </summary>
        private void ProcessNoTransactions()
        {
            try
            {
                // A single Email instance is reused for every recipient. Each pass overwrites its
                // fields, but attachments added in earlier passes stay on it, and AddAttachment
                // checks Contains before adding again.
                Email email = _emailFactory.Create();
                List<EmailAddress> baseRecipients = EmailAddress.ParseEmails(_emailTo);
                // Without individual emails, the parsed list is replaced by one address parsed
                // from the whole To string, so a single message is sent.
                if (!_individualEmails)
                {
                    EmailAddress emailAddress = new EmailAddress();
                    EmailAddress.TryParse(_emailTo, out emailAddress);

                    baseRecipients.Clear();
                    baseRecipients.Add(emailAddress);
                }

                foreach (EmailAddress recipient in baseRecipients)
                {
                    email.ReplyTo = _emailFrom;
                    email.To = recipient.ToString();
                    email.CC = _emailCC;
                    email.Bcc = _emailBCC;
                    email.Subject = _subject;
                    email.EmbedReferencedImagesAsMime = _embedMime;
                    // In this path the body lines are joined as configured, with no statement
                    // expansion.
                    email.Body = GenerateBody(_body);
                    email.UseInternalStyleSheet = _useInternalStylesheet;

                    foreach (string attachmentPath in _attachments)
                    {
                        AddAttachment(email, attachmentPath);
                    }

                    _smtpServer.SendMail(email);
                }
            }
            catch (Exception ex)
            {
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        LogError(ex);
                        break;

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        LogError(ex);
                        break;
                }
            }
        }

        /// <summary>
        /// works out if we should process the TransformTaskEmail
        /// </summary>
        /// <returns>true if sending without data is allowed or there is a dataRow to process; otherwise false</returns>
        private bool ShouldProcess()
        {
            // Sending with no data short-circuits the check. Otherwise a selector is opened on the
            // top record definition, and its Count decides whether any email is sent.
            if (_sendNoData)
            {
                return true;
            }
            else if (InitialiseTransactionSelector(_tfmDef.TopRecordDefinition.RecordId).Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// sends the email after processing the transformations that have a transaction, but no segmentation
        /// </summary>
        private void ProcessUsingNonSegmentedTransaction()
        {
            try
            {
                // The To statement is expanded with no record context. With individual emails,
                // each result gets its own message; otherwise all results are joined into one
                // distribution list.
                List<string> baseRecipients = GenerateNonContextResultList(_emailTo);
                if (!_individualEmails)
                {
                    string distributionList = EmailAddress.CreateDistributionList(baseRecipients);
                    baseRecipients.Clear();
                    baseRecipients.Add(distributionList);
                }

                Email email = _emailFactory.Create();
                // send...
                foreach (string recipient in baseRecipients)
                {
                    email.ReplyTo = _emailFrom;
                    email.To = recipient;
                    // CC and BCC are expanded and joined fresh on each pass, so every recipient's
                    // message carries the same copy lists.
                    email.CC = EmailAddress.CreateDistributionList(GenerateNonContextResultList(_emailCC));
                    email.Bcc = EmailAddress.CreateDistributionList(GenerateNonContextResultList(_emailBCC));

                    List<string> subject = GenerateNonContextResultList(_subject);
                    // Only the first expanded subject is used, and an empty expansion gives an
                    // empty subject.
                    email.Subject = subject.Count > 0 ? subject[0] : string.Empty;
                    email.EmbedReferencedImagesAsMime = _embedMime;
                    email.UseInternalStyleSheet = _useInternalStylesheet;
                    // The body is built from the generator over a null context, with the segment
                    // id, which is empty in this path.
                    email.Body = GenerateBody(_taskListGenerator.GenerateContextResultSet(_segmentBy, null));

                    // Each attachment entry is itself a statement that can expand to several
                    // paths, and each of those paths may contain a wildcard.
                    foreach (string attachment in _attachments)
                    {
                        List<string> tmpAttLst = GenerateNonContextResultList(attachment);

                        foreach (string attachmentPath in tmpAttLst)
                        {
                            AddAttachment(email, attachmentPath);
                        }
                    }

                    _smtpServer.SendMail(email);
                }
            }
            catch (Exception ex)
            {
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        LogError(ex);
                        break;

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        LogError(ex);
                        break;
                }
            }
        }

        /// <summary>
        /// sends the email after processing the transformations that have a transaction, AND with segmentation
        /// </summary>
        private void ProcessUsingSegmentedTransaction()
        {
            TransactionSelector tranSelector = InitialiseTransactionSelector(_segmentBy);

            while (!tranSelector.EOF)
            {
                while (tranSelector.Read())
                {
                    _cancellationToken.ThrowIfCancellationRequested();
                    _auditController.OnProcess(_tfmId, tranSelector.Item);
                    ProcessTransactionalEmail(tranSelector);
                }
            }
        }

        /// <summary>
        /// process an individual email
        /// </summary>
        /// <param name="tranSelector">The transaction selector used</param>
        private void ProcessTransactionalEmail(TransactionSelector tranSelector)
        {
            try
            {
                TransactionContext itemContext = tranSelector.Context;

                Email email = _emailFactory.Create();
                // Recipients come from the To statement expanded against this record's context, so
                // each segment record can address different people.
                List<string> baseRecipients = GenerateContextResultList(_emailTo, itemContext);
                if (!_individualEmails)
                {
                    string distributionList = EmailAddress.CreateDistributionList(baseRecipients);
                    baseRecipients.Clear();
                    baseRecipients.Add(distributionList);
                }

                // send...
                foreach (string recipient in baseRecipients)
                {
                    // ReplyTo and Subject take the first expanded value for this record, or an
                    // empty string when the expansion yields nothing.
                    email.ReplyTo = GenerateContextResultList(_emailFrom, itemContext).FirstOrDefault() ?? string.Empty;
                    email.To = recipient;
                    email.CC = EmailAddress.CreateDistributionList(GenerateContextResultList(_emailCC, itemContext));
                    email.Bcc = EmailAddress.CreateDistributionList(GenerateContextResultList(_emailBCC, itemContext));
                    email.Subject = GenerateContextResultList(_subject, itemContext).FirstOrDefault() ?? string.Empty;
                    email.EmbedReferencedImagesAsMime = _embedMime;
                    email.UseInternalStyleSheet = _useInternalStylesheet;
                    email.Body = GenerateBody(_taskListGenerator.GenerateContextResultSet(_segmentBy, itemContext));

                    foreach (string attachment in _attachments)
                    {
                        List<string> tmpAttLst = GenerateContextResultList(attachment, itemContext);

                        foreach (string attachmentPath in tmpAttLst)
                        {
                            AddAttachment(email, attachmentPath);
                        }
                    }

                    _smtpServer.SendMail(email);
                    // Each successful send is audited as an insert against the record, so with
                    // individual emails one record can produce several OnInsert entries.
                    _auditController.OnInsert(_tfmId, tranSelector.Item);
                }
            }
            catch (Exception ex)
            {
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        LogError(ex, tranSelector.Item);
                        break;

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        LogError(ex, tranSelector.Item);
                        break;
                }
            }
        }

        private List<string> GenerateNonContextResultList(string statement)
        {
            // Passing string.Empty as the context expands the statement with no record attached,
            // unlike GenerateContextResultList below.
            TransformTaskListGenerator tmpGen = new TransformTaskListGenerator(statement, _tranFactory, string.Empty);
            return tmpGen.GenerateResultList();
        }

        private List<string> GenerateContextResultList(string statement, TransactionContext itemContext)
        {
            TransformTaskListGenerator tmpGen = new TransformTaskListGenerator(statement, _tranFactory, itemContext);
            return tmpGen.GenerateResultList();
        }

        /// <summary>
        /// Initialise the transaction selector and move to the first transaction
        /// </summary>
        /// <param name="recordDefinitionId">Transaction to start process on - if null or empty the top transaction is used</param>
        /// <returns></returns>
        private TransactionSelector InitialiseTransactionSelector(string recordDefinitionId)
        {
            // The selector searches for every instance ("*") of the record definition and returns
            // that definition's transactions.
            TransactionSelector tranSelector = _tranFactory.CreateTransactionSelector();
            if (string.IsNullOrEmpty(recordDefinitionId))
            {
                recordDefinitionId = _tfmDef.TopRecordDefinition.RecordId;
            }
            tranSelector.ReturnTransaction = recordDefinitionId;
            tranSelector.AllowMoveToUpperParent = true;
            tranSelector.AddSearch(recordDefinitionId, "*");
            tranSelector.Open();
            // MoveFirst runs only when the selection is not empty. An empty selection comes back
            // at EOF, so the callers' loops do no work.
            if (!tranSelector.EOF)
            {
                tranSelector.MoveFirst();
            }
            return tranSelector;
        }

        /// <summary>
        /// Create the email body from a list of strings
        /// </summary>
        /// <param name="body">the email body</param>
        /// <returns>the email body as a string</returns>
        private string GenerateBody(List<string> body)
        {
            // Lines are appended with no separator. For example, ["Hello", "World"] becomes
            // "HelloWorld" when the internal stylesheet is off; when it is on, each line is first
            // wrapped by FormatText with the "body" class.
            string tmpBody = string.Empty;
            foreach (string item in body)
            {
                if (_useInternalStylesheet)
                {
                    tmpBody += HtmlEmailBuilder.FormatText(item, "body");
                }
                else
                {
                    tmpBody += item;
                }
            }
            return tmpBody;
        }

        /// <summary>
        /// Adds the required attachment(s) to the email. Takes wildcard paths into consideration.
        /// </summary>
        /// <param name="email">The email of which to add the attachment</param>
        /// <param name="attachmentPath">The path(s) to the attachment(s)</param>
        private void AddAttachment(Email email, string attachmentPath)
        {
            string fileName = _fileSystem.Path.GetFileName(attachmentPath);
            string directoryPath = _fileSystem.Path.GetDirectoryName(attachmentPath);

            List<string> filePaths = new List<string>();

            // Wildcards are detected only in the file name part. For example, "C:\out\*.csv" lists
            // the matching files in C:\out without recursing into subfolders, and no matches adds
            // nothing.
            if (fileName.IndexOfAny(new char[] { '*', '?', }) >= 0)
            {
                filePaths.AddRange(_fileSystem.Directory.GetFiles(directoryPath, fileName, SearchOption.TopDirectoryOnly));
            }
            else
            {
                // A plain path is read directly. A missing file throws from ReadAllBytes, and the
                // calling send method handles that under the error action.
                filePaths.Add(attachmentPath);
            }

            filePaths.ForEach(filePath =>
            {
                Attachment attachment = new Attachment { Data = _fileSystem.File.ReadAllBytes(filePath), Name = _fileSystem.Path.GetFileName(filePath) };
                // Duplicates are skipped using the list's Contains check, which depends on how
                // Attachment compares two instances.
                if (!email.Attachments.Contains(attachment))
                {
                    email.Attachments.Add(attachment);
                }
            });
        }

        /// <summary>
        /// Log the exception to the transaction audit file
        /// </summary>
        /// <param name="ex">exception to log</param>
        private void LogError(Exception ex, Transaction transaction)
        {
            // Errors tied to a record go through OnError with that transaction, so they are
            // reported against the individual record.
            List<ErrorEntry> errors = new List<ErrorEntry>
                                                        {
                                                            new ErrorEntry
                                                                {
                                                                    ErrorReason = ex.Message,
                                                                    ResultCode = ex.GetType().Name
                                                                }
                                                        };
            _auditController.OnError(_tfmId, errors, transaction);
        }

        /// <summary>
        /// Log the exception to the transform audit file
        /// </summary>
        /// <param name="ex">exception to log</param>
        private void LogError(Exception ex)
        {
            ErrorEntry error = new ErrorEntry
            {
                ErrorReason = ex.Message,
                ResultCode = ex.GetType().Name
            };

            // Errors without a record are written once to the transform-level audit log.
            _auditController.WriteAuditLog(_tfmId, error);
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The SMTP server is disposed only when its runtime type implements IDisposable. The mail
        /// server controller exists only for the delete and retrieve actions, which is why both
        /// calls allow a missing or non-disposable object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                (_smtpServer as IDisposable)?.Dispose();
                _popServer?.Dispose();
            }
        }
        #endregion IDisposable
    }
}
