/*
 * Declares a WCF service contract with two operations, both invoked by POST with wrapped request
 * bodies and JSON responses. GetData returns a string and GetSingleResult a dictionary of named
 * values, and both take a string-to-string context dictionary.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Controls
{
    [ServiceContract(Namespace = "http://pelrobex/FlexBoxDataService", Name = "FlexBoxDataService")]
    interface IFlexBoxDataService
    {
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        string GetData(string q, int p, int s, string l, IDictionary<string, string> context, string df, string tf);
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        IDictionary<string, object> GetSingleResult(string q, string l, IDictionary<string, string> context);
    }
}
