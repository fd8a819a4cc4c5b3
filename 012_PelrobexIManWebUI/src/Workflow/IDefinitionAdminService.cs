using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Web;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.DTO;

namespace Pelrobex.IManWebUI.Workflow
{
    /// <summary>
    /// The browser calls every operation with POST and a wrapped body and receives JSON back.
    /// Arguments are matched to parameters by name.
    /// </summary>
    [ServiceContract(Name = "IDefinitionAdminService", Namespace = "http://pelrobex/DefinitionAdminService")]
    interface IDefinitionAdminService
    {
        /// <summary>
        /// Get all of the definitions
        /// </summary>
        /// <returns>A list of all workflow definition ids and their description</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        IDictionary<String, String> GetDefinitions();

        /// <summary>
        /// Get a definition for the given id
        /// </summary>
        /// <param name="definitionId">The id of the definition to load</param>
        /// <returns>A definiiton entity</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        WorkflowDefinitionDTO GetDefinition(String definitionId);

        /// <summary>
        /// Prepare &amp; load a new definition
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void NewDefinition();

        /// <summary>
        /// Save the current definition
        /// </summary>
        /// <param name="id">The id of the definition</param>
        /// <param name="isRuleSecurity">indicates if custom rule security should be deemed</param>
        /// <param name="ruleSelectName">the name of the rule used for custom security</param>
        /// <param name="description">The description of the definition</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void Save(String id, String description, Boolean isRuleSecurity, String ruleSelectName);

        /// <summary>
        /// Deletes the definition currently held by the service, not one chosen by id, so
        /// NewDefinition, GetDefinition or Save must have set that definition first.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void DeleteCurrentDefinition();

    }
}
