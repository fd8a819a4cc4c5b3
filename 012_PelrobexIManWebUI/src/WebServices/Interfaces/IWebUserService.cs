/*
 * Declares an internal WCF contract for web users: list all, get a new GUID as a string, add or
 * update, and delete by string id. Each operation is an async POST with wrapped JSON.
 */
using Pelrobex.Data.Repository.WebUsers;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices.Interfaces;

[ServiceContract(Namespace = "http://pelrobex/WebUserService")]
internal interface IWebUserService
{
    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<IEnumerable<WebUserDto>> GetWebUsers();

    /// <summary>
    /// Returns the id as text, so the JSON result is a plain string rather than a structured Guid.
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<string> GetNewGuid();

    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<WebUserDto> AddOrUpdateWebUser(WebUserDto webUser);

    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<bool> DeleteWebUser(string webUserId);
}
