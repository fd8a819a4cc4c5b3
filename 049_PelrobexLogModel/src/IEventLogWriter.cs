/*
 * Declares a contract for writing an ErrorEntry to an event log.
 */
namespace Pelrobex.Log.Model
{
    public interface IEventLogWriter
    {
        void WriteErrorToEventLog(ErrorEntry logEntry, bool isInfomational);
    }
}
