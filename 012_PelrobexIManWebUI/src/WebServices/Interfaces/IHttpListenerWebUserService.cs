/*
 * Declares an internal WCF contract that splits web users into those selected and those not
 * selected for an endpoint, and saves the selected list. All three operations are async POSTs with
 * wrapped JSON.
 */
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices.Interfaces;

[ServiceContract(Namespace = "http://pelrobex/HttpListenerWebUserService")]
internal interface IHttpListenerWebUserService
{
	[OperationContract]
	[WebInvoke(Method = "POST",
		BodyStyle = WebMessageBodyStyle.Wrapped,
		ResponseFormat = WebMessageFormat.Json)]
	Task<IEnumerable<PermittedWebUserDto>> SelectedUsers(string httpEndpointId);

	[OperationContract]
	[WebInvoke(Method = "POST",
		BodyStyle = WebMessageBodyStyle.Wrapped,
		ResponseFormat = WebMessageFormat.Json)]
	Task<IEnumerable<PermittedWebUserDto>> DeselectedUsers(string httpEndpointId);

	/// <summary>
	/// The wrapped body style is what lets this operation take two body parameters, httpEndpointId
	/// and selectedUsers.
	/// </summary>
	[OperationContract]
	[WebInvoke(Method = "POST",
		BodyStyle = WebMessageBodyStyle.Wrapped,
		ResponseFormat = WebMessageFormat.Json)]
	Task<bool> SaveEndpointWebUsers(string httpEndpointId, IEnumerable<PermittedWebUserDto> selectedUsers);
}
