/*
 * Holds one composite batch: the error action to apply, the transactions it covers and the
 * deserialised composite response, each settable only from inside this assembly.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    internal class CompositeBatch
    {
        public eTransformErrorAction ErrorAction
        {
            get;
            internal set;
        }

        public Transaction[] Entries
        {
            get;
            internal set;
        }

        public CompositeResponseRoot Response
        {
            get;
            internal set;
        }
    }
}
