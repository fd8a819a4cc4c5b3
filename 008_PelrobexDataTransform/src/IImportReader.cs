/*
 * Reads imported records. Initialise takes a transform definition and IO controller, MoveNext
 * advances until EOF, and fields are read by definition or by position.
 */
namespace Pelrobex.Data.Transform;

using System.Xml;
using Pelrobex.JobDefinition;

public interface IImportReader
{
    void Initialise(TransformDefinition tfmDef, IOControllerAdapter IOController, bool testMode);

    void MoveNext();

    object Item(TransformRecordField fldDef);

    object FieldByPosition(int position);

    bool EOF { get; }

    void ValidateRecord(XmlNode record);

    string GetControllerField(string field);
}
