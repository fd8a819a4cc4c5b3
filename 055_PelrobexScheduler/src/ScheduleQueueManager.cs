/*
 * Posts job schedules to the scheduler message queue and can withdraw one by id. WriteQueue
 * binary-formats the IJobScheduleEntity, labels it, gives it five seconds to be received and
 * returns the message id. CancelMessage takes that id to remove the message, and returns false for
 * a null or empty id or when the message is no longer queued.
 */
using System;
using System.Messaging;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Scheduler
{
    public class ScheduleQueueManager
    {
        private const string SCHEDULE_MSG_LABEL = "NewSchedule";

        private const int MAX_RECEIVE_TIME_SECONDS = 5;

        public static string WriteQueue(IJobScheduleEntity jobSchedule)
        {
            using (MessageQueue oMQ = new MessageQueue(GlobalResources.MSMQ_SCHEDULER_QUEUE_NAME))
            using (Message oMsg = new Message())
            {
                oMsg.Formatter = new BinaryMessageFormatter();
                oMsg.Label = SCHEDULE_MSG_LABEL;
                oMsg.Body = jobSchedule;
                // A message not received within five seconds expires; after that, CancelMessage
                // for its id returns false.
                oMsg.TimeToBeReceived = TimeSpan.FromSeconds(MAX_RECEIVE_TIME_SECONDS);

                oMQ.Send(oMsg);

                return oMsg.Id;
            }
        }

        public static bool CancelMessage(string id)
        {
            try
            {
                if (string.IsNullOrEmpty(id))
                    return false;

                using (MessageQueue oMQ = new MessageQueue(GlobalResources.MSMQ_SCHEDULER_QUEUE_NAME))
                {
                    // Removes the message and discards it. ReceiveById throws
                    // InvalidOperationException when no message with that id is in the queue, and
                    // the catch turns that into false.
                    oMQ.ReceiveById(id);
                    return true;
                }
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }
    }
}
