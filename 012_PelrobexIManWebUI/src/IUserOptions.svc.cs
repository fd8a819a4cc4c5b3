/*
 * Declares a WCF service contract named UserOptions with one operation that takes an options
 * string by POST.
 */
using System;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI
{
    [System.ServiceModel.ServiceContract(Name = "UserOptions", Namespace = "http://pelrobex/UserOptions")]
    public interface IUserOptions
    {
        /// <summary>
        /// The Wrapped body style expects the argument in the request body under its parameter
        /// name, options. Responses are JSON.
        /// </summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.Web.WebInvoke(Method = "POST",
            BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Wrapped,
            ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        Task Save(String options);
    }
}
