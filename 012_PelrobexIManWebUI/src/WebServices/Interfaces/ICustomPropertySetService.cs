/*
 * Declares an internal WCF contract for custom property sets: fetch one by int id, fetch all, add
 * or update through a single operation, and delete. A separate bool query,
 * CanDeleteCustomPropertySet, sits beside the delete. The contract does not link the two, so
 * nothing forces the check to run first. Every operation is an async POST whose result is wrapped
 * in JSON.
 */
using Pelrobex.Data.Repository.CustomPropertySets;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices.Interfaces;

[ServiceContract(Namespace = "http://pelrobex/CustomPropertySetService")]
internal interface ICustomPropertySetService
{
    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<CustomPropertySetDto> GetCustomPropertySet(int customPropertySetId);

    /// <summary>
    /// Takes no arguments, yet still uses POST with a wrapped body.
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<IEnumerable<CustomPropertySetDto>> GetCustomPropertySets();

    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<CustomPropertySetDto> AddOrUpdateCustomPropertySet(CustomPropertySetDto customPropertySet);

    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<bool> CanDeleteCustomPropertySet(int customPropertySetId);

    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<bool> DeleteCustomPropertySet(int customPropertySetId);
}
