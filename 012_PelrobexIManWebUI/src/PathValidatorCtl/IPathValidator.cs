/*
 * Declares a WCF contract with three POST operations. Each takes a path, one also takes an array
 * of namespaces, and each returns a ValidationResult as wrapped JSON. A Syntax enum sits
 * alongside.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Pelrobex.IManWebUI.PathValidatorCtl
{
    [ServiceContract(Namespace = "http://pelrobex/PathValidatorSvc")]
    public interface IPathValidator
    {
        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        ValidationResult ValidateJSONPath(string path);

        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        ValidationResult ValidateXmlPath(string path);

        [OperationContract]
        [WebInvoke(Method = "POST",
          BodyStyle = WebMessageBodyStyle.Wrapped,
          ResponseFormat = WebMessageFormat.Json)]
        ValidationResult ValidateNamespacedXmlPath(string path, string[] namespaces);

    }

    /// <summary>
    /// Has no zero member, so default(Syntax) matches neither JSON nor Xml.
    /// </summary>
    public enum Syntax
    {
        JSON = 1,
        Xml = 2
    }
}
