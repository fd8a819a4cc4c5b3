/*
 * Declares a WCF contract with one POST operation; the token comes in as a wrapped body member and
 * the string comes back wrapped, as {"GetPasswordResult": ...}.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Pelrobex.IManWebUI.PasswordCtl
{
    [ServiceContract(Name = "PasswordFieldService", Namespace = "http://pelrobex/PasswordField")]
    public interface IPasswordFieldService
    {
        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        string GetPassword(string passwordRequestToken);
    }
}
