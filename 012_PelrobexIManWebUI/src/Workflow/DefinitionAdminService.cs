/*
 * WCF service that lists, loads, creates, saves and deletes workflow definitions, and requires
 * ASP.NET compatibility so it shares the user's session. GetDefinition, NewDefinition and
 * DeleteCurrentDefinition replace the definition held in session through AdminFunctionsHelper, and
 * Save writes form values into that held object, so a definition has to be loaded or created
 * before Save is called.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using Pelrobex.Utils;
using Pelrobex.Utils.DAO;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using System.Linq;
using Pelrobex.Workflow;

namespace Pelrobex.IManWebUI.Workflow
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirementsAttribute(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class DefinitionAdminService : IDefinitionAdminService
    {
        #region IDefinitionAdminService Members

        public IDictionary<string, string> GetDefinitions()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            // A leading blank entry offers a "no selection" choice; a stored definition with an
            // empty Id, or two sharing an Id, would make Add throw.
            result.Add(string.Empty, string.Empty);

            IEnumerable<WorkflowDefinition> wfDefs = HibernateQuery.RetrieveAll<WorkflowDefinition>(SessionBuilderFactory.CurrentBuilder);
            wfDefs.ToList().ForEach(i => result.Add(i.Id, i.Id + " - " + i.Description));

            return result;
        }

        public WorkflowDefinitionDTO GetDefinition(string definitionId)
        {
            // Storing the loaded entity in session lets DefinitionAdmin's attribute grid edit the
            // same object that Save later updates.
            WorkflowDefinition definition = HibernateQuery.Retrieve<WorkflowDefinition>(SessionBuilderFactory.CurrentBuilder, definitionId);

            AdminFunctionsHelper.WorkflowDefinition = definition;
            
            return new WorkflowDefinitionDTO(definition);
        }

        public void NewDefinition()
        {
            AdminFunctionsHelper.WorkflowDefinition = new WorkflowDefinition();
        }

        public void Save(string id, string description, bool isRuleSecurity, string ruleSelectName)
        {
            WorkflowDefinition definition = AdminFunctionsHelper.WorkflowDefinition;

            definition.Id = id;
            definition.RuleBasedSecurity = isRuleSecurity;
            definition.Description = description;
            definition.RuleSelectName = ruleSelectName;

            // Attribute changes made through the grid reach Update here together with these header
            // fields.
            definition.Update();
        }

        public void DeleteCurrentDefinition()
        {
            if (AdminFunctionsHelper.WorkflowDefinition != null)
            {
                WorkflowDefinitionManager.DeleteDefiniton(AdminFunctionsHelper.WorkflowDefinition);
            }
            // After a delete the session always holds a fresh empty definition, including when
            // none had been loaded.
            NewDefinition();
        }

        #endregion
    }
}
