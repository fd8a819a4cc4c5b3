/*
 * Reads Intacct data as a connector reader. The constructor passes the definition through
 * ReadDataTransposer, which sets its XPath attributes, before the XmlReader base receives it along
 * with the IO controller. Initialise and ConnectorFieldValues add no behaviour.
 */
using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Intacct
{
    public class PullDataInterop : XmlReader, IConnectorReader
    {
        public PullDataInterop(TransformDefinition transformDef, bool designMode, SystemConnectorDTO system, IntacctIOController ioControllerAdapter)
            : base(ReadDataTransposer.Transpose(transformDef, system), ioControllerAdapter, designMode)
        {
         
        }

        #region IConnectorReader Methods
        public void Initialise(ITransformAuditController auditController)
        {
            
        }

        public List<string> ConnectorFields
        {
            // Returns a new empty list on every read, so the reader adds no connector fields.
            get {return new List<string>();}
        }
        public void ConnectorFieldValues(string[] fieldIds, object [] values)
        {
        }
        #endregion
    }
}
