/*
 * Describes one exported field for statement building: its name, its type, and optional SQL text
 * to inline in place of a parameter.
 */
using Pelrobex.Resources;
using System.Data.Common;

namespace Pelrobex.Data.Transform.Db
{
    public class DbFieldReplacement
    {
        public string FieldName { get; set; }
        public IntManFieldTypeEnum FieldType { get; set; }
        public string FieldCommandText { get; set; }
        internal DbParameter Parameter { get; set; }
    }
}
