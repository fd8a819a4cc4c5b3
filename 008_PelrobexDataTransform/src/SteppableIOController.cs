using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// An IO controller that a stepped read can move between sources: each child record (or entry
    /// value) gets its own read context, and the controller state is saved and restored around
    /// each step.
    /// </summary>
    public abstract class SteppableIOController : IOControllerAdapter, ISteppableConnectorAdapter
    {
        /// <summary>
        /// Field id of the custom replacement holding the current entry value, so that a controller
        /// setting can refer to it as {controller.entry}.
        /// </summary>
        public const string ENTRY_NODE_FLD_ID = "controller.entry";

        protected SteppableIOController(TransformDefinition tfmDef, PropertyHelper controller, ITransformAuditController auditController)
            : base(tfmDef, controller, auditController)
        {
        }

        public abstract string Description { get; }

        public abstract string SteppableAttribute { get; }

        public abstract object State { get; set; }

        public abstract void SetReadContext(string recordId, List<TransformTaskFieldReplacement> replacements);

        public abstract void SetReadContext(string recordId, Transaction parentTransaction);
    }
}
