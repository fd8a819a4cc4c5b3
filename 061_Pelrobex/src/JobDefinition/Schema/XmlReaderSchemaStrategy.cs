using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// XML element schema detection via <see cref="XmlSchemaReader" />, converted into an XPath-stamped definition.
    /// </summary>
    public class XmlReaderSchemaStrategy : ReaderSchemaStrategyBase
    {
        public override eInputReaderType ReaderType => eInputReaderType.eXMLReader;

        public override ISchemaReader CreateReader( TransformDefinition tfmDef, SchemaSampleSource sample )
        {
            return new XmlSchemaReader( RequireTextSample( sample ), SchemaReadOptionsMapper.XmlFromTransform( tfmDef ) );
        }

        public override void StampRecordAttributes( TransformRecordDefinition recDef, SchemaRecord snapshotRecord )
        {
            // nested (XML sub-entity) records are located via a relative xpath from their parent record.
            if ( ! string.IsNullOrEmpty( recDef.ParentRecordId ) && ! string.IsNullOrEmpty( snapshotRecord.JsonPath ) )
            {
                recDef.SetAttribute( GlobalResources.XML_ATTR_XML_READ_XPATH, snapshotRecord.JsonPath );
                recDef.Attributes.SetAttribute( GlobalResources.XML_ATTR_XML_READ_REL_PATH, true );
            }
        }

        public override void StampFieldAttributes( TransformRecordField field, SchemaField snapshotField, SchemaRecord snapshotRecord )
        {
            // xpaths are relative to the field's record.
            field.SetAttribute( GlobalResources.XML_ATTR_XML_READ_XPATH, string.IsNullOrEmpty( snapshotField.SourcePath ) ? snapshotField.Name : snapshotField.SourcePath );
            field.SetAttribute( GlobalResources.XML_ATTR_XML_READ_REL_PATH, true );
        }

        public override string ResolvedRootOption( SchemaRecord topRecord )
        {
            // Null means no root option is written, which is also the base default.
            if ( topRecord == null || string.IsNullOrEmpty( topRecord.JsonPath ) )
            {
                return null;
            }

            // a top-level entity path applies to the root options
            return topRecord.JsonPath;
        }
    }
}
