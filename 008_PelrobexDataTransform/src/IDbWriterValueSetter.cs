/*
 * Sets one field's database command value. Initialise receives the field definition, command text
 * builder, command and connection, and SetValue takes a transaction.
 */
namespace Pelrobex.Data.Transform;

using System.Data.Common;
using System.Text;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Data;

public interface IDbWriterValueSetter
{
    void Initialise(TransformRecordField fldDefinition, StringBuilder cmdTextBuilder,
        DbCommand command, IDatabase connection);

    void SetValue(Transaction transaction);
}
