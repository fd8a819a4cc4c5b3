/*
 * Declares an internal WCF contract for listing, saving and deleting CustomPropertyDto records as
 * task-based POST operations that return wrapped JSON. Listing is scoped by a property-set id.
 */
using Pelrobex.Data.Repository.CustomProperties;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices.Interfaces;

[ServiceContract(Namespace = "http://pelrobex/CustomPropertyService")]
internal interface ICustomPropertyService
{
    /// <summary>
    /// With the wrapped style the JSON body names the argument, for example {"customPropertySetId":
    /// 5}.
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<IEnumerable<CustomPropertyDto>> GetCustomProperties(int customPropertySetId);

    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<CustomPropertyDto> AddOrUpdateCustomProperty(CustomPropertyDto customProperty);

    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<bool> DeleteCustomProperty(int customPropertyId);
}
