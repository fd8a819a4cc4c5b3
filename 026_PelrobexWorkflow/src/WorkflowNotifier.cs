/*
 * Turns queued workflow messages into emails. NotifyUser stores one WorkflowPendingMessage per
 * call, and the two jobs listed in ScheduleItems later drain that queue. The 30-second job sends
 * one email per message to users whose preference is Immediate. The 22:30 job groups all remaining
 * messages into one digest per user, under instance and status headings. Both jobs open a session
 * first and flush and close it afterwards, while the workers read
 * SessionBuilderFactory.CurrentBuilder; messages are deleted once handled, and the session builder
 * and reply address are cached in static fields.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Entities;
using NHibernate.Criterion;
using Pelrobex.Resources;
using Pelrobex.Utils.Mail;
using Pelrobex.Scheduler;
using System.Collections;
using NHibernate.Linq;
using System.Linq;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Notifies the user if they need to perform an authorisation.
    /// </summary>
    public class WorkflowNotifier : ISchedulable
    {
        /// <summary>
        /// Created lazily by BuildSession with the NonHttp builder type and kept for the life of
        /// the process.
        /// </summary>
        private static ISessionBuilder _builder;

        /// <summary>
        /// Filled on the first GetReplyToAddress call; while it holds a value, later changes to the
        /// stored reply email are not read.
        /// </summary>
        private static EmailAddress _workflowReplyAddress;

        /// <summary>
        /// Queues a pending notification message for the user.
        /// </summary>
        public bool NotifyUser(IUserNotification notificationInstrument, string userId)
        {
            User user = GetUser(userId);
            // The message only waits in storage: the immediate job picks it up only if the user's
            // interval is Immediate, otherwise the daily digest does.
            new WorkflowPendingMessage { UserId = userId, Message = notificationInstrument.GetNotification(), Status = notificationInstrument.GetNotificationType() }.Update();
            // Always reports false, whatever happened above.
            return false;
        }

        /// <summary>
        /// Called by the timer service every 30 seconds.
        /// </summary>
        public static void RunImmediateNotification()
        {
            ISession session = null;
            try
            {
                // The worker does not receive this session; it reads
                // SessionBuilderFactory.CurrentBuilder.CurrentSession itself.
                session = BuildSession();
                
                WorkflowNotifier notifier = new WorkflowNotifier();
                notifier.RunImmediateNotificationInternal();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Flush and close sit in finally, so they also run when the worker throws part way
                // through.
                if (session != null)
                {
                    session.Flush();
                    session.Close();
                }
            }
        }

        public static void RunDailyNotifications()
        {
            // Opened before the try block, so if opening fails the finally never runs and there is
            // nothing to flush or close.
            ISession session = BuildSession();
            try
            {
                WorkflowNotifier notifier = new WorkflowNotifier();
                notifier.RunDailyNotificationsInternal();
            }
            finally
            {
                session.Flush();
                session.Close();
            }
        }

        private static ISession BuildSession()
        {
            // The first call creates the builder; later calls reuse it and open a new session each
            // time.
            if (_builder == null)
            {
                _builder = SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp);
            }
            return _builder.OpenSession();
        }

        internal void RunImmediateNotificationInternal()
        {
            // With notifications switched off, nothing is sent or deleted, so pending messages
            // stay queued.
            if (!EmailNotifications())
            {
                return;
            }
            ISession session = SessionBuilderFactory.CurrentBuilder.CurrentSession;

            // Only users whose preference is Immediate are served here; messages for everyone else
            // wait for the daily digest.
            var users = session.Query<User>()
                .Where(t => t.WorkflowPreferences.NotificationInterval == NotificationInterval.Immediate);
            List<string> userIds = new List<string>();
            users.ToList().ForEach(u => userIds.Add(u.UserId));

            var workflowMessages = session
                .Query<WorkflowPendingMessage>()
                .Where(msg => userIds.Contains(msg.UserId))
                .OrderBy(msg => msg.UserId)
                .OrderBy(msg => msg.WorkflowInstance)
                .OrderBy(msg => msg.Status)
                .OrderBy(msg => msg.Id)
                .Select(message => message);
                
            // Each message becomes its own email and is deleted right after sending, so if a send
            // throws, the messages not yet reached stay queued for the next run.
            foreach (WorkflowPendingMessage msg in workflowMessages)
            {
                User user = users.First(u => u.UserId == msg.UserId);

                // The subject uses this message's own instance description, or the default name
                // when it has none.
                String subject = EmailSubject(user, msg.WorkflowInstance);
                Email email = CreateEmail(user, subject);
                SendEmail(email, HtmlEmailBuilder.FormatText(msg.Message, GlobalResources.EMAIL_HTML_BODY));
                msg.Delete();
            }
        }

        internal void RunDailyNotificationsInternal()
        {
            if (!EmailNotifications())
            {
                return;
            }
            // Sorting by user, then instance, status and id keeps each user's messages together,
            // which the grouping below relies on.
            var workflowMessages = SessionBuilderFactory.CurrentBuilder.CurrentSession
                .Query<WorkflowPendingMessage>()
                .OrderBy(t => t.UserId)
                .ThenBy(t => t.WorkflowInstance)
                .ThenBy(t => t.Status)
                .ThenBy(t => t.Id);

            // State carried from the previous message; currEmail starts null, so the first user
            // switch sends nothing.
            string currentUserId = string.Empty;
            WorkflowInstance currInstance = null;
            WorkflowDocumentStatus currDocStatus = 0;
            Email currEmail = null;

            HtmlEmailBuilder htmlBuilder = new HtmlEmailBuilder();

            // Messages already written into the current digest; they are deleted only after that
            // digest has been passed to SendEmail.
            List<WorkflowPendingMessage> messageList = new List<WorkflowPendingMessage>();

            foreach (WorkflowPendingMessage msg in workflowMessages)
            {
                // On a new user id, the previous digest is sent and its messages deleted. For rows
                // A/X/S1, A/X/S1, B/Y/S1: the first row sends nothing, A's email collects heading
                // X, heading S1 and two bodies, and at the B row that email is sent and both A
                // rows are deleted.
                if (currentUserId != msg.UserId)
                {
                    SendEmail(currEmail, htmlBuilder.ToString());

                    foreach (WorkflowPendingMessage delMsg in messageList)
                    {
                        delMsg.Delete();
                    }
                    messageList.Clear();

                    htmlBuilder.Clear();
                    currInstance = null;
                    // An id with no stored user leaves currEmail null, so that user's messages are
                    // built into the body, never sent, and still deleted at the next switch.
                    User currUser = GetUser(msg.UserId);
                    currEmail = null;
                    if (currUser != null)
                    {
                        string subject = EmailSubject(currUser, msg.WorkflowInstance);
                        currEmail = CreateEmail(currUser, subject);
                    }
                }
                // Adds the instance heading using the current message's instance description, and only
                // when the instance changes.
                if (msg.WorkflowInstance != null && currInstance != msg.WorkflowInstance)
                {
                    htmlBuilder.AddText(msg.WorkflowInstance.Description, GlobalResources.EMAIL_HTML_HEADER);
                }
                // A status heading is added whenever the status differs from the previous
                // message's status.
                if (currDocStatus != msg.Status)
                {
                    htmlBuilder.AddText(ResourceEnumConverter.ConvertToString(msg.Status), GlobalResources.EMAIL_HTML_HEADER);
                }
                htmlBuilder.AddText(msg.Message, GlobalResources.EMAIL_HTML_BODY);

                messageList.Add(msg);
                currDocStatus = msg.Status;
                currentUserId = msg.UserId;
                currInstance = msg.WorkflowInstance;
            }
            // The last user's digest is sent here because no further user switch comes to trigger
            // it.
            SendEmail(currEmail, htmlBuilder.ToString());

            foreach (WorkflowPendingMessage delMsg in messageList)
            {
                delMsg.Delete();
            }
            messageList.Clear();
        }

        private void SendEmail(Email email, string body)
        {
            // A null email, from an unknown user or from the first switch, drops the body without
            // sending.
            if (email != null)
            {
                // Every email gets the login footer appended after its body.
                email.Body = body + GenerateIManLoginHtml();

                SmtpServerFactory.SmtpServer.SendMail(email);
            }
        }

        private string GenerateIManLoginHtml()
        {
            // The link is built from the name of the machine running this code, over http.
            string machinePath = "http://" + Environment.MachineName + "/IMan/Workflow/Workflow.aspx";
            return HtmlEmailBuilder.FormatText(string.Format(WorkflowRsrc.NOTIFICATION_FOOTER_LOGIN, machinePath), GlobalResources.EMAIL_HTML_BODY);
        }

        private Email CreateEmail(User user, string subject)
        {
            if (user == null)
            {
                // The daily digest skips ids that no longer have a user; any other null user stops
                // the run instead of sending an unaddressed email.
                throw new ArgumentNullException("user", "User cannot be null");
            }

            // ReplyTo comes from the cached options address, so this can throw WorkflowException
            // when the options are missing.
            Email email = new Email(new EmailTemplateProvider(WorkflowServices.ConfigurationServices))
                              {
                                  ReplyTo = GetReplyToAddress().ToString(), 
                                  To = EmailAddress.ConstructFormattedAddress(user.UserName, user.Email), 
                                  Subject = subject
                              };

            return email;
        }

        private User GetUser(string userId)
        {
            return HibernateQuery.Retrieve<User>(SessionBuilderFactory.CurrentBuilder, userId);
        }

        /// <summary>
        /// Gets the shared reply to address from the database.
        /// </summary>
        private EmailAddress GetReplyToAddress()
        {
            if (_workflowReplyAddress == null)
            {
                IList<WorkflowOptions> options = HibernateQuery.RetrieveAll<WorkflowOptions>(SessionBuilderFactory.CurrentBuilder);
                // Only the first options row is used; no rows, or an empty reply email, stops
                // sending with a WorkflowException.
                if (options.Count == 0)
                {
                    throw new WorkflowException(WorkflowRsrc.OPTIONS_NOT_DEFINED);
                }
                string s_replyEmailAddress = options[0].ReplyEmail;
                if (string.IsNullOrEmpty(s_replyEmailAddress))
                {
                    throw new WorkflowException(WorkflowRsrc.OPTIONS_REPLY_EMAIL_NOT_DEFINED);
                }

                _workflowReplyAddress = EmailAddress.Parse(s_replyEmailAddress);
                // A parsed address without a display name gets the notification friendly name.
                if (string.IsNullOrEmpty(_workflowReplyAddress.FriendlyName))
                {
                    _workflowReplyAddress.FriendlyName = WorkflowRsrc.NOTIFICATION_FRIENDLY_NAME;
                }
            }
            return _workflowReplyAddress;
        }

        private bool EmailNotifications()
        {
            // Read on every run rather than cached, so switching notifications off takes effect on
            // the next tick; at least one options row must exist.
            IList<WorkflowOptions> options = HibernateQuery.RetrieveAll<WorkflowOptions>(SessionBuilderFactory.CurrentBuilder);
            return !options[0].DisableNotifications;
        }

        private string EmailSubject(User user, WorkflowInstance workflowInstance)
        {
            // The user's interval chooses the subject template, and the instance description, or a
            // default name when there is no instance, is its format argument.
            string subject = user.WorkflowPreferences.NotificationInterval == NotificationInterval.Immediate
                                    ? WorkflowRsrc.NOTIFICATION_IMMEDIATE_SUBJECT
                                    : WorkflowRsrc.NOTIFICATION_DAILY_SUBJECT;
            String description = workflowInstance != null
                                        ? workflowInstance.Description
                                        : WorkflowRsrc.NOTIFICATION_DEFAULT_NAME;
            return String.Format(subject, description);
        }

        public SchedulableItem ScheduleItem
        {
            get
            {
                // Always null; both jobs are exposed through ScheduleItems.
                return null;
            }
        }

        public IList<SchedulableItem> ScheduleItems
        {
            get
            {
                List<SchedulableItem> itemList = new List<SchedulableItem>();
                // The immediate job runs every 30 seconds from now and ends four years from now.
                itemList.Add(new SchedulableItem { Schedule = new SimpleInterval(DateTime.Now, new TimeSpan(0, 0, 0, 30), DateTime.Now.AddYears(4)), Action = new Action(() => { RunImmediateNotification(); })});
                DateTime currTime = DateTime.Now;
                // The daily job starts at 22:30 of the current day and repeats daily for four
                // years; both start times are recomputed from DateTime.Now on each read.
                DateTime eveningTime = currTime.Date.AddHours(22).AddMinutes(30);
                itemList.Add(new SchedulableItem { Schedule = new SimpleInterval(eveningTime, new TimeSpan(1,0,0,0), eveningTime.AddYears(4)), Action = new Action(() => { RunDailyNotifications(); }) });
                return itemList;
            }
        }
    }
}
