/*
 * Contract for writing a single transform work item asynchronously, without a cancellation token.
 */
using System.Threading.Tasks;


namespace Pelrobex.InternalServices.AuditLog.Services
{
    public interface ITransformEventWriter
    {
        Task WriteAsync(TransformEventWorkItem workItem);
    }

    
}
