using System.Linq;

namespace Pelrobex.Data.Transform
{
    using Pelrobex.JobDefinition;
    using Pelrobex.Log;
    using Pelrobex.Resources;
    using Pelrobex.Utils.DTO;

    /// <summary>
    /// The system connector, error action and audit controller are supplied only through
    /// Initialise, so it has to run before Process.
    /// </summary>
    public interface ITransformProcess
    {
        /// <summary>
        /// Method to allow initialisation of the Transformation process using the given transform definition iterator (transaction).
        /// </summary>
        /// <remarks>If live will be iterating by transaction</remarks>
        /// <remarks>If not live (i.e. test or validation, will be a simple pass through)</remarks>
        /// <param name="transformDef"></param>
        /// <param name="iterator"></param>
        /// <param name="testMode"></param>
        /// <param name="errAction"></param>
        /// <param name="updateOperation"></param>
        /// <param name="system"></param>
        /// <param name="auditController"></param>
        void Initialise(TransformDefinition transformDef, TransactionIterator iterator, bool testMode, eTransformErrorAction errAction, eERPUpdateOperation updateOperation, SystemConnectorDTO system, ITransformAuditController auditController);


        /// <summary>
        /// Method performs the work (Transforms) as created by Initialise against the necessary source input data (from Reader) and outputs it to the
        /// chosen destination (to an Output Writer).
        /// </summary>
        void Process();
    }
}
