/*
 * Web service that hands a client the pending log entries of one job, taken from an MSMQ queue.
 * GetPendingEntries picks each queued message whose entry matches the job id and has no client id,
 * removes it from the queue and collects it. GetJobResults then serializes the collected entries
 * to a JSON array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Messaging;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.Script.Services;
using System.Web.Script.Serialization;
using System.Web.Services;
using Pelrobex.Log;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Schedule
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class JobScheduleResultsService : IJobScheduleResultsService
    {
        public string GetJobResults(string id)
        {
            return new JavaScriptSerializer().Serialize(GetPendingEntries(id));
        }

        private ErrorEntry[] GetPendingEntries(string jobId)
        {
            List<ErrorEntry> entries = new List<ErrorEntry>();
            try
            {
                // A null or empty id yields an empty array, serialized as "[]".
                if (!string.IsNullOrEmpty(jobId))
                {
                    jobId = jobId.Trim();
                    using (MessageQueue mq = new MessageQueue(GlobalResources.MSMQ_JOB_VIEW_QUEUE_NAME))
                    {
                        // GetAllMessages takes a snapshot without removing anything. Matching
                        // messages are removed one at a time afterwards.
                        Message[] msgs = mq.GetAllMessages();
                        foreach (Message msg in msgs)
                        {
                            ErrorEntry entry = (ErrorEntry)msg.Body;
                            // Both ids are trimmed, so " 42 " matches "42". Entries carrying a
                            // client id stay in the queue.
                            if (entry.ProcessId.Trim() == jobId && string.IsNullOrEmpty(entry.UniqueClientId))
                            {
                                entries.Add(entry);
                                RemoveMsgFromQueue(mq, msg);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a message body that is not an ErrorEntry, appends one
                // error entry with the exception message after the entries already gathered.
                ErrorEntry entry = new ErrorEntry() { LogType = LogEntryType.Error, ErrorReason = ex.Message };
                entries.Add(entry);
            }
            return entries.ToArray();
        }
        private void RemoveMsgFromQueue(MessageQueue mq, Message msg)
        {
            try
            {
                // If the message has already left the queue, ReceiveById throws
                // InvalidOperationException, and it is ignored here.
                mq.ReceiveById(msg.Id);
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
