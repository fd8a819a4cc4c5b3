/*
 * Contract for attaching a transform to a parent transform or detaching it, with each operation
 * returning a RevisionList. Connecting takes a flag confirming that missing fields may be added
 * and an optional one, false by default, for removing extra fields.
 */
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
   public interface ITransformConnector
   {
      IOControllerType[]                   SupportedIOControllers { get; }

      RevisionList                         TryConnectParent(TransformDefinition  parentTfmDef,
                                                            TableAdapterFactory  tableAdapterFactory,
                                                            bool                 confirmAddMissingFields,
                                                            bool                 confirmRemoveExtraFields = false);
      RevisionList                         TryRemoveParent();
   }
}
