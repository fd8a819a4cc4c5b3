/*
 * Declares an internal WCF contract for POP servers: list summaries, save a full PopDto, delete by
 * id, test a connection, and run an authentication sequence. The sequence has three calls:
 * register with a server DTO, read the status, and clear the state. The status and clear calls
 * take no server, so the state they touch is not keyed by any argument here. All operations are
 * async POSTs answering in wrapped JSON.
 */
using Pelrobex.Data.Repository.Pop;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices.Interfaces;

[ServiceContract(Namespace = "http://pelrobex/PopServerService")]
internal interface IPopServerService
{
    /// <summary>
    /// Lists PopEssenceDto, while the save and test calls take PopDto, so listing and editing use
    /// different shapes.
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<IEnumerable<PopEssenceDto>> GetPopServers();

    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<PopDto> AddOrUpdatePopServer(PopDto popServer);

    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<bool> DeletePopServer(string popServerId);

    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<TestResponse> TestConnection(PopDto popServer);

    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<bool> RegisterAuthentication(PopDto popServer);

    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<AuthenticationResponse> GetAuthenticationStatus();

    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<bool> ClearAuthenticationState();
}
