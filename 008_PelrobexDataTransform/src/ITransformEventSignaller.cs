/*
 * Signals transform start and end for a job instance; the end call carries processed, inserted,
 * updated, deleted and error counts.
 */
namespace Pelrobex.Data.Transform;

public interface ITransformEventSignaller
{
    void OnTransformStart(string jobId, long instanceId, string transformId, short transformType);

    void OnTransformEnd(string jobId, long instanceId, string transformId, short transformType, int processed,
        int inserted, int updated, int deleted, int errors);
}
