using Pelrobex.Utils.Entities;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Interfaces used for instruments attached to edges.
    /// </summary>
    public interface IAuthorisationAction
    {
        /// <summary>
        /// Perform the action on the instance supplied. 
        /// </summary>
        /// <param name="action">The instance for processing.</param>
        /// <param name="noteComment">The comments of the user who is authorising.</param>
        void Process(WorkflowAction action, string noteComment);
    }
}
