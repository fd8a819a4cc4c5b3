/*
 * Two connector adapters each extend the base system-connector default attribute list with one
 * extra attribute: a type attribute for Sage X3 and an SData element identifier for Sage CRM. Each
 * override takes the base list and appends its attribute to it.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    internal class SageX3ConnectorTransformAdapter : SystemConnectorTransformAdapter
    {
        private const string X3_TYPE = "TYP";

        public override List<string> GetDefaultAttributes()
        {
            List<string> listAttrib = base.GetDefaultAttributes();
            listAttrib.Add(X3_TYPE);

            return listAttrib;
        }

    }

    internal class SageCRMConnectorTransformAdapter : SystemConnectorTransformAdapter
    {
        public override List<string> GetDefaultAttributes()
        {
            List<string> listAttrib = base.GetDefaultAttributes();
            listAttrib.Add(GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_IDENTIFIER);

            return listAttrib;
        }
    }
}
