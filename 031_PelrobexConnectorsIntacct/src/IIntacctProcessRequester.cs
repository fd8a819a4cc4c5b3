/*
 * Declares the operations for talking to Intacct. They build a request body from a query string,
 * send it and read the response or a node at a return path, and fetch object definitions and the
 * object list. They also read sub-total parameters and templates by import id, obtain a session
 * id, and write transformed XML under a given ERP update operation.
 */
using System.Xml;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Net;

namespace Pelrobex.Connectors.Intacct
{
    public interface IIntacctProcessRequester
    {
        WebBehaviourDto WebBehaviour { get; }
        WebBehaviourDto CreateWebBehaviourDto(SystemConnectorDTO systemConnector);
        /// <summary>
        /// The lookup class places the returned string directly inside a query's select element, so
        /// it must be a fragment of field elements.
        /// </summary>
        string GenerateFieldsQueryFromObjectDefinition(EntityDescriptor entityDescriptor);
        XmlNode GetObjectDefinition(string objectName, string transactionType);
        XmlNode GetObjectList();
        string GetRequestBody(string query);
        IResponse<string> GetResponse(string body);
        string GetSessionId();
        XmlNode GetSubTotalParams(string importId);
        XmlNode GetSubTotalTemplate(string importId, string subTotalTemplateKey);
        string GetSubTotalTemplateKey(string importId);
        XmlNode ProcessRequest(string body, string returnPath);
        string WriteData(string xmlBody, TransformDefinition tfmDef, eERPUpdateOperation updateOp);
    }
}
