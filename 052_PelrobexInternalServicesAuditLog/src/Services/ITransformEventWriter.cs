/*
 * Persists one transform event work item.
 */
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public interface ITransformEventWriter
    {
        Task WriteAsync(TransformEventWorkItem workItem);
    }
}
