/*
 * Declares a WCF contract whose one POST operation takes an id in a wrapped body and returns a
 * string wrapped in a JSON object.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Pelrobex.IManWebUI.Schedule
{
    [ServiceContract(Name = "JobScheduleResultsService", Namespace = "http://pelrobex/JobScheduleResultsService")]
    public interface IJobScheduleResultsService
    {
        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        string GetJobResults(string id);
    }
}
