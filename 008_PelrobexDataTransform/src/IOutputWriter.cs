/*
 * Writes transformed output. InitClass receives the transform, IO controller, transaction export
 * order, record cache and audit controller. After that, records are written or cached and
 * committed per transaction. ComVisible(false) keeps the interface out of COM.
 */
namespace Pelrobex.Data.Transform;

using System.Collections.Generic;
using System.Runtime.InteropServices;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Services;

[ComVisible(false)]
public interface IOutputWriter
{
    void InitClass(TransformDefinition tfmDefinition, IOControllerAdapter ioController,
        List<string> transactionExportSequence, WriteRecordCache wrcRecordCache,
        ITransformAuditController auditController);

    void BeginTransaction();

    void Commit(Transaction beingComitted, ConfigurationServices configurationServices = null);

    void WriteRecord(Transaction output);

    void WriteCachedRecords();
}
