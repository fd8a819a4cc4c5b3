/*
 * Maintains workflow definitions and keeps their rules and attribute lists in step. Deleting a
 * definition is refused while any instance or document refers to it, and its user permissions are
 * removed first. Adding an attribute copies it into every rule, and adding a rule gives it a copy
 * of every attribute, so each rule holds one entry per attribute definition. Deleting a rule
 * clears the approve rights that only it granted, then unlinks it.
 */
using System;
using System.Linq;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Resources;
using System.Collections.Generic;

namespace Pelrobex.Workflow
{
  public class WorkflowDefinitionManager
  {
    public static void DeleteDefiniton(WorkflowDefinition workflowDefinition)
    {
      // Both checks throw WorkflowException naming the definition Id before anything is deleted.
      if (HibernateQuery.Query<WorkflowInstance>(SessionBuilderFactory.CurrentBuilder)
        .Where(i => i.Definition.Id == workflowDefinition.Id).Count() > 0)
        throw new WorkflowException(string.Format(WorkflowRsrc.DEFINITION_ERROR_DELETE_LINKED_INSTANCE, workflowDefinition.Id));

      if (HibernateQuery.Query<WorkflowDocument>(SessionBuilderFactory.CurrentBuilder)
        .Where(d => d.Definition.Id == workflowDefinition.Id).Count() > 0)
        throw new WorkflowException(string.Format(WorkflowRsrc.DEFINITION_ERROR_DELETE_DOCUMENTS, workflowDefinition.Id));

      // Permissions are removed before the definition, so none is left pointing at a deleted
      // definition.
      HibernateQuery.Query<WorkflowUserPermission>(SessionBuilderFactory.CurrentBuilder)
        .Where(p => p.Definition.Id == workflowDefinition.Id)
        .ToList()
        .ForEach(at => at.Delete());

      workflowDefinition.Delete();
    }

    public static void AddAttribute(WorkflowDefinition workflowDefinition, WorkflowAttributeDefinition attribute)
    {
      workflowDefinition.AttributeDefinitions.Add(attribute);
      // Each rule gets its own WorkflowAttribute starting at the default value, not a shared
      // object.
      foreach (WorkflowRule rule in workflowDefinition.Rules)
        AddAttributeToRule(attribute, rule);
    }

    public static void DeleteAttribute(WorkflowDefinition workflowDefinition, WorkflowAttributeDefinition attribute)
    {
      if (attribute == null)
        throw new ArgumentNullException("attribute", WorkflowRsrc.DEF_ATTRIB_DELETE_NULL_ATTRIB);

      // Removal is by AttributeId, both from the definition and from each rule's attribute
      // collection.
      string attributeId = attribute.AttributeId;
      workflowDefinition.AttributeDefinitions.Remove(attributeId);
      foreach (WorkflowRule rule in workflowDefinition.Rules)
        rule.Attributes.Remove(attributeId);
    }

    public static void AddRule(WorkflowDefinition workflowDefinition, WorkflowRule rule)
    {
      workflowDefinition.Rules.Add(rule);
      foreach (WorkflowAttributeDefinition attribute in workflowDefinition.AttributeDefinitions.Values)
        AddAttributeToRule(attribute, rule);
    }

    public static void DeleteRule(WorkflowRule rule)
    {
      // With rule-based security, permissions tied to this rule are deleted outright; otherwise
      // approve rights are trimmed user by user.
      if (rule.Definition.RuleBasedSecurity)
      {
        HibernateQuery.Query<WorkflowUserPermission>(SessionBuilderFactory.CurrentBuilder)
          .Where(i => i.WorkflowRule == rule)
          .ToList()
          .ForEach(at => at.Delete());
      }
      else
      {
        WorkflowDefinition definition = rule.Definition;
        List<string> assignedRouteApprovers = new List<string>();
        rule.Routes.ToList().ForEach(r => assignedRouteApprovers.Add(r.UserId));
        // Routes on other rules for the same users; any user found here keeps their approve right.
        List<WorkflowRoute> persistantApprovers = HibernateQuery.Query<WorkflowRoute>(SessionBuilderFactory.CurrentBuilder)
          .Where(r => r.Rule != rule && assignedRouteApprovers.Contains(r.UserId)).ToList();

        foreach (string userId in assignedRouteApprovers)
        {
          // Example: if users A and B route on this rule and B also routes on another rule, only A
          // loses Approve on this definition.
          if (persistantApprovers.Find(r => r.UserId == userId) == null)
          {
            WorkflowUserPermission approverPerm = HibernateQuery
              .Query<WorkflowUserPermission>(SessionBuilderFactory.CurrentBuilder)
              .Where(u => u.Definition == definition && (u.Permission & WorkflowPermission.Approve) == WorkflowPermission.Approve && userId == u.User.UserId)
              .FirstOrDefault();
            // A user with no matching approve permission is skipped.
            if (approverPerm != null)
              Security.RemovePermissions(approverPerm, WorkflowPermission.Approve);
          }
        }
      }

      // The rule is unlinked only after its permissions are settled.
      rule.Definition.Rules.Remove(rule);
    }

    private static void AddAttributeToRule(WorkflowAttributeDefinition attribute, WorkflowRule rule)
    {
      // Copies Id and description from the definition; the rule's value starts at the definition's
      // default.
      rule.Attributes.Add(new WorkflowAttribute()
      {
        AttributeId = attribute.AttributeId,
        Description = attribute.Description,
        Value = attribute.DefaultValue
      });
    }
  }
}
