/*
 * Extension methods that rewrite a TransformDefinition in place from a metadata document, mark it
 * as a read or write transform and return the same instance. The string overloads load the named
 * document as an embedded resource from the given type's assembly, wrap it in a MetaDataDocument
 * and pass it to the overloads that do the work. Transpose picks the side from the definition's
 * current TransformType: eRead uses the pull document, and any other type uses the push document.
 */
using System.IO;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors
{
    public static class ConnectorTransformTransposer
    {
        public static TransformDefinition Transpose(this TransformDefinition tfmDef, string pullMetaDocument, string pushMetaDocument, System.Type type)
        {
            if (tfmDef.TransformType == TransformTypes.eRead)
            {
                // An empty list means no fields are excluded from import.
                return TransposeRead(tfmDef, pullMetaDocument, new System.Collections.Generic.List<string>(), type);
            }

            return TransposeWrite(tfmDef, pushMetaDocument, type);
        }

        public static TransformDefinition TransposeWrite(this TransformDefinition tfmDef, string metaDataDocument, System.Type type)
        {
            Stream sourceStream = GetMetaDataDocument(metaDataDocument, type);

            var document = new MetaDataDocument(sourceStream);
            return TransposeWrite(tfmDef, document);
        }

        public static TransformDefinition TransposeWrite(this TransformDefinition tfmDef, MetaDataDocument metaDataDocument)
        {
            // The option SYS_CONNECT_TRAN_TYPE_OPT selects which system import in the document to
            // copy. When the document has no such entry, the fields are left as they are and only
            // TransformType changes.
            var systemImportType = tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            if (metaDataDocument.Contains(systemImportType))
            {
                tfmDef.TransposeSystemImport(metaDataDocument[systemImportType], TranspositionOptions.TransposeCopyAll);
            }
            tfmDef.TransformType = TransformTypes.eWrite;
            return tfmDef;
        }

        public static TransformDefinition TransposeRead(this TransformDefinition transformDef, string metaDataDocument, System.Collections.Generic.List<string> connectorFields, System.Type type)
        {
            Stream sourceStream = GetMetaDataDocument(metaDataDocument, type);

            var document = new MetaDataDocument(sourceStream);
            return TransposeRead(transformDef, document, connectorFields);
        }

        public static TransformDefinition TransposeRead(this TransformDefinition transformDef, MetaDataDocument document, System.Collections.Generic.List<string> connectorFields = null)
        {
            var systemImportType = transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            if (document.Contains(systemImportType))
            {
                transformDef.TransposeSystemImport(document[systemImportType], TranspositionOptions.TransposeCopyAll);
            }

            // Each listed field that exists in a record is marked as not imported. Names absent
            // from a record are skipped, and a null list skips this step entirely.
            if (connectorFields != null)
            {
                transformDef.TransformRecords().ForEach(recDef =>
                {
                    connectorFields.ForEach(ctlFld =>
                    {
                        if (recDef.HasField(ctlFld))
                        {
                            recDef.FieldByName(ctlFld).SetAttribute("import", false);
                        }
                    });
                });
            }
            transformDef.TransformType = TransformTypes.eRead;
            return transformDef;
        }

        private static Stream GetMetaDataDocument(string metaDataDocument, System.Type type)
        {
            Stream sourceStream = ResourceHelper.GetEmbeddedResource(metaDataDocument, type.Assembly);
            // A missing resource raises ConnectorTransposeException, naming the document and the
            // type.
            ExceptionExtensions.Check<ConnectorTransposeException>(sourceStream != null, JobDefinitionRsrc.CONNECTOR_TFM_TRANSPOSE_INVALID_STREAM, metaDataDocument, type.Name);
            return sourceStream;
        }
    }
}
