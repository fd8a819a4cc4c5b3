// Missing enum (WorkflowPage keeps it in the session, nothing declares it): the workflow page's menu action that
// chooses the control in its content panel. Undefined is the value before any choice.
namespace Pelrobex.IManWebUI.Workflow
{
    public enum WorkflowUIAction
    {
        Undefined,
        Inquiry,
        Approve,
        Enter,
        InstanceAdmin,
        DefinitionAdmin,
        SecurityAdmin,
        UserAdmin
    }
}
