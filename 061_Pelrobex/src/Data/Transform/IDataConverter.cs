/*
 * Internal contract that converts an XmlDocument using a transform definition and returns an
 * XmlDocument.
 */
using System.Xml;
using Pelrobex.JobDefinition;

namespace Pelrobex.Data.Transform;

interface IDataConverter
{
    XmlDocument Convert(TransformDefinition tfmDef, XmlDocument document);

}
