/*
 * Cursor-style reader contract: step through sources and records, move to child or parent records,
 * and read field values by position or field id.
 */
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Connectors;

public interface IBaseReader
{
    void MoveNextSource();
    bool Read();
    bool MoveChild(string recordId);
    bool MoveParent();

    object FieldByPosition(int position);

    void GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values);
}
