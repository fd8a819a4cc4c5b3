/*
 * Declares an internal WCF contract for HTTP listener endpoints: list, add or update, delete by
 * string id, look up the custom property sets linked to an endpoint, and check whether a route is
 * unique. Each is an async POST with wrapped arguments and JSON results.
 */
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices.Interfaces;

[ServiceContract(Namespace = "http://pelrobex/HttpListenerEndpointService")]
internal interface IHttpListenerEndpointService
{
	[OperationContract]
	[WebInvoke(Method = "POST",
		BodyStyle = WebMessageBodyStyle.Wrapped,
		ResponseFormat = WebMessageFormat.Json)]
	Task<IEnumerable<HttpListenerEndpointDto>> GetHttpListenerEndpoints();

	[OperationContract]
	[WebInvoke(Method = "POST",
		BodyStyle = WebMessageBodyStyle.Wrapped,
		ResponseFormat = WebMessageFormat.Json)]
	Task<HttpListenerEndpointDto> AddOrUpdateHttpListenerEndpoint(HttpListenerEndpointDto endpoint);

	[OperationContract]
	[WebInvoke(Method = "POST",
		BodyStyle = WebMessageBodyStyle.Wrapped,
		ResponseFormat = WebMessageFormat.Json)]
	Task<bool> DeleteHttpListenerEndpoint(string httpListenerEndpointId);

	/// <summary>
	/// Returns int and string pairs rather than full set DTOs.
	/// </summary>
	[OperationContract]
	[WebInvoke(Method = "POST",
		BodyStyle = WebMessageBodyStyle.Wrapped,
		ResponseFormat = WebMessageFormat.Json)]
	Task<IEnumerable<KeyValuePair<int, string>>> GetCustomPropertySets(string httpListenerEndpointId);

	/// <summary>
	/// Takes one DTO rather than separate arguments, so the wrapped body has a single
	/// isUniqueRouteDto member.
	/// </summary>
	[OperationContract]
	[WebInvoke(Method = "POST",
		BodyStyle = WebMessageBodyStyle.Wrapped,
		ResponseFormat = WebMessageFormat.Json)]
	Task<bool> IsUniqueRoute(IsUniqueRouteDto isUniqueRouteDto);
}
