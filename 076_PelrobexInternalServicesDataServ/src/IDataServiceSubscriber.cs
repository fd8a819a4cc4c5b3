/*
 * Receiver of pushed updates. JobId picks the job group joined when the connection starts, and
 * each callback runs once per message.
 */
using Pelrobex.InternalServices.DataService.Model;

namespace Pelrobex.InternalServices.DataService.Client;

public interface IDataServiceSubscriber
{
    string JobId { get; }
    void TransformStatusChange(TransformStatus transformStatus);
    void OnDataServiceResult(DataServiceResult dataServiceResult);
}
