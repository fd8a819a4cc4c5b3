/*
 * Declares an internal WCF contract for email groups: list them, list SMTP servers alongside, save
 * one through a shared add-or-update call, and delete by string id. It can also test a connection
 * using a group DTO passed in full rather than an id. Each operation is an async POST with a
 * wrapped body and a JSON response.
 */
using Pelrobex.Data.Repository.EmailGrp;
using Pelrobex.Data.Repository.Smtp;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices.Interfaces;

/// <summary>
/// Name sets the contract name WCF publishes, independent of the interface name.
/// </summary>
[ServiceContract(Name = "ISmtpServerService", Namespace = "http://pelrobex/EmailGroupService")]
internal interface IEmailGroupService
{
    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<IEnumerable<SimpleEmailGroupDto>> GetEmailGroups();

    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<IEnumerable<SmtpEssenceDto>> GetSmtpServers();

    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<SimpleEmailGroupDto> AddOrUpdateEmailGroup(SimpleEmailGroupDto emailGroup);

    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<bool> DeleteEmailGroup(string emailGroupId);

    /// <summary>
    /// Takes the full DTO, so the test runs on the fields sent in the request.
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
    Task<TestResponse> TestConnection(SimpleEmailGroupDto emailGroup);
}
