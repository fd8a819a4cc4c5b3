/*
 * Produces a SchemaSnapshot from whatever source the reader was built on.
 */
namespace Pelrobex.JobDefinition.Schema
{
   public interface ISchemaReader
   {
      SchemaSnapshot                       DetectSchema();
   }
}
