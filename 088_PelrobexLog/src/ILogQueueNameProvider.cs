/*
 * Supplies the two queue paths used for log entries and their view copies.
 */
namespace Pelrobex.Log
{
    public interface ILogQueueNameProvider
    {
        public string LogQueueName { get;}
        public string LogViewQueueName { get; }
    }
}
