/*
 * Returns two fixed private MSMQ queue paths on the local machine: one for log entries and one for
 * their view copies.
 */
namespace Pelrobex.Log
{
    public class LogQueueNameProvider : ILogQueueNameProvider
    {
        public const string LOG_QUEUE_NAME = @".\PRIVATE$\PelrobexLogQueue";
        public const string LOG_VIEW_QUEUE_NAME = @".\PRIVATE$\PelrobexLogViewQueue";

        public string LogQueueName { get; } = LOG_QUEUE_NAME;
        public string LogViewQueueName { get; } = LOG_VIEW_QUEUE_NAME;

    }
}
