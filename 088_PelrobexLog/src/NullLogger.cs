/*
 * Persister that discards every entry, for callers that need no logging.
 */
namespace Pelrobex.Log
{
    public class NullLogger : ILogPersister
    {
        public void WriteEntry(Model.ErrorEntry logEntry)
        {
            
        }
    }
}
