/*
 * Contract for running transforms and managing subscriptions to pushed results. It is
 * async-disposable so that a live hub connection can be closed.
 */
using System;
using System.Threading.Tasks;
using Pelrobex.InternalServices.DataService.Model;

namespace Pelrobex.InternalServices.DataService.Client;

public interface IDataServiceClient : IAsyncDisposable
{
    Task<DataServiceResponse?> ExecuteTransform(DataServiceRequest dataServiceRequest);
    Task Subscribe(IDataServiceSubscriber dataServiceSubscriber);
    Task Unsubscribe(IDataServiceSubscriber dataServiceSubscriber);
}
