/*
 * Declares hub operations keyed by message group name: joining and leaving a group, and pushing
 * data results, transform statuses and trace events to it. Elsewhere such names are built from
 * tenant id, job id and data format.
 */
using Pelrobex.JobDefinition.Data;
using Pelrobex.InternalServices.DataService.Model;
using DataServiceResult = Pelrobex.InternalServices.DataService.Model.DataServiceResult;

namespace Pelrobex.InternalServices.DataService.Hubs
{
    public interface IDataServiceHub
    {        
        public Task JoinJob(string messageGroup);
        public  Task SendDataToSignalR(string messageGroup, DataServiceResult dataServiceResult);
        public Task SendTransformStatusToSignalR(string messageGroup, TransformStatus transformStatus);
        public Task UnJoinJob(string messageGroup);
        public Task SendTrace(string messageGroup, TraceEventArgs tracerDto);
    }    

}
