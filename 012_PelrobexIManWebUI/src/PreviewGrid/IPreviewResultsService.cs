/*
 * Declares a WCF contract with one POST operation that takes a transform id in a wrapped body and
 * returns a string as wrapped JSON.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Pelrobex.IManWebUI.PreviewGrid
{
    [ServiceContract(Name = "PreviewResultsService", Namespace = "http://pelrobex/PreviewResultsService")]
    public interface IPreviewResultsService
    {
        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        string GetPreviewResults(string transformId);
    }
}
