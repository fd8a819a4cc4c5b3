/*
 * Declares an internal WCF contract that reads a web user and that user's custom property values
 * by string id and updates one value at a time. Each operation is an async POST that answers in
 * wrapped JSON.
 */
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.Data.Repository.WebUsers;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices.Interfaces;

[ServiceContract(Namespace = "http://pelrobex/CustomPropertyValueService")]
internal interface ICustomPropertyValueService
{
    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<WebUserDto> GetWebUser(string webUserId);

    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<IEnumerable<CustomPropertyValueDto>> GetCustomPropertyValues(string webUserId);

    /// <summary>
    /// Takes the whole value DTO rather than an id, so the body carries the object under the key
    /// customPropertyValue.
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    Task<CustomPropertyValueDto> UpdateCustomPropertyValue(CustomPropertyValueDto customPropertyValue);
}
