/*
 * A WCF service, requiring ASP.NET compatibility, that returns a workflow group's attributes as a
 * name-to-value map. It loads the group by id through HibernateQuery and copies each attribute's
 * Value under its key into a new dictionary.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.Workflow
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode=AspNetCompatibilityRequirementsMode.Required)]
    public class GroupAttributeService : IGroupAttributeService
    {
        public IDictionary<string, string> GroupAttributes(string groupId)
        {
            var group = HibernateQuery.Retrieve<WorkflowGroup>(SessionBuilderFactory.CurrentBuilder, groupId);

            IDictionary<string, string> attributes= new Dictionary<string, string>();
            foreach (string key in group.Attributes.Keys)
            {
                attributes.Add(key, group.Attributes[key].Value);
            }

            return attributes;
        }
    }
}
