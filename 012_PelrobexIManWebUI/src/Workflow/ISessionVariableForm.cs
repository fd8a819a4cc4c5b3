// Missing interface (the workflow controls implement it, nothing declares it): a workflow control that keeps its
// state in session variables; WorkflowPage clears them when another control or instance takes the content panel.
namespace Pelrobex.IManWebUI.Workflow
{
    public interface ISessionVariableForm
    {
        void ResetSessionVars();
    }
}
