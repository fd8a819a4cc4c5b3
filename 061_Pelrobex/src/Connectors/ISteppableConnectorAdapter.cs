/*
 * Adapter with settable state whose read context is set per record id, either from field
 * replacements or from a parent transaction.
 */
using System.Collections.Generic;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors;

public interface ISteppableConnectorAdapter
{
    string SteppableAttribute { get; }

    object State { get; set; }

    void SetReadContext(string recordId, List<TransformTaskFieldReplacement> replacements);

    void SetReadContext(string recordId, Transaction parentTransaction);
}
