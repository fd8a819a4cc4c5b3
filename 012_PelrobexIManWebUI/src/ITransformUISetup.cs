using Pelrobex.JobDefinition;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Defines methods required by a TransformController to perform transform definition manipulations
    /// against the model to update the controllers ViewRepository.
    /// </summary>
    public interface ITransformUISetup
    {
        /// <summary>
        /// Implementors are required to add the method needed to load data in to the view 
        /// and establish a transform definition for the controller.
        /// </summary>
        /// <param name="tranDef">Transform definition for the current transform instance.</param>
        void Transform(TransformDefinition tranDef, bool isNew);
        /// <summary>
        /// When called the implementor must return the current TransformDefinition assigned to the instance.
        /// </summary>
        /// <returns>The TransformDefinition against which the transform is being edited.</returns>
        TransformDefinition GetTransformDefinition();
        /// <summary>
        /// Set the target TransformDefinition assigned to the instance that this transform connects to.
        /// </summary>
        /// <param name="parentTranDef">The connecting transform.</param>
        void PreviousTransform(TransformDefinition parentTranDef);
        /// <summary>
        /// Required by all transforms to later identify and pass targeted fields of data
        /// to the script editor.
        /// </summary>
        void JobDefinition(JobDefinition.JobDefinition jobDefinition);
    }
}
