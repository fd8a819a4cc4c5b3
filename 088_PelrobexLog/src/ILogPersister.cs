/*
 * Contract for sinks that accept one error entry per WriteEntry call.
 */
namespace Pelrobex.Log
{

    public interface ILogPersister
    {
        void WriteEntry(Model.ErrorEntry logEntry);        
    }

}
