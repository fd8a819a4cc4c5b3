using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors;

/// <summary>
/// Contains members for processing transform records against a target system.
/// This interface is implemented by connector classes that enable writing to a target system.
/// iManage manages the reading of the data from input systems and creates a Transaction object.
/// The transaction object is passed to the Process method by iManage.
/// This process is called for every record and you transfer the contents to your target system.
/// </summary>
public interface ITransformProcess
{
    /// <summary>
    /// For cancellation support implement ICancellableTransformProcess, which adds an overload
    /// taking a CancellationToken.
    /// </summary>
    void Process(TransactionIterator iterator, ITransformAuditController auditController);
}
