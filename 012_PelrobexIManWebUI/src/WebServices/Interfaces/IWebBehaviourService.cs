/*
 * Declares an internal WCF contract with one async POST operation that fetches a WebBehaviourDto
 * by string id and returns it as wrapped JSON.
 */
using Pelrobex.Data.Repository.WebBehaviours;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices.Interfaces;

[ServiceContract(Namespace = "http://pelrobex/WebBehaviourService")]
internal interface IWebBehaviourService
{
    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<WebBehaviourDto> GetWebBehaviour(string webBehaveId);
}
