/*
 * Try-pattern delegate: returns whether a field yields a name, passed out through nameValue.
 */
namespace Pelrobex.JobDefinition;

public delegate bool NameAttributeIndexer(TransformRecordField item, out string nameValue);
