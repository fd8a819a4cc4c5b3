/*
 * Extends the base reader with initialisation from an audit controller, a list of connector field
 * names, and values for given field ids.
 */
using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Connectors;

public interface IConnectorReader : IBaseReader
{
    void Initialise(ITransformAuditController auditController);
    List<string> ConnectorFields { get; }
    void ConnectorFieldValues(string[] fieldIds,object[] values);
}
