/*
 * Rewrites a transform definition into the Intacct push layout. It takes the entity from the
 * importid option, loads the matching embedded metadata template, copies that import's layout into
 * the definition and, for legacy functions, sorts each record's fields. The definition passed in
 * is changed in place and returned.
 */
#region Using
using System;
using System.Linq;
using Pelrobex.Utils;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
#endregion

namespace Pelrobex.Connectors.Intacct
{
    public class PushDataTransposer
    {
        public const string UPDATE_ID_SUFFIX  = "-Update";   
        public static TransformDefinition Transpose(TransformDefinition transformDef,bool getUpdate)
        {
            //Get the expositionImport from xml doc using importId
            var importId = transformDef.Options.GetProperty("importid");
            var descriptor = EntityDescriptor.Parse(importId);
            // SODOCUMENT, PODOCUMENT and INVDOCUMENT use the transactions template; every other
            // entity uses the general one.
            string metaDataResource = descriptor.Entity == "SODOCUMENT" || descriptor.Entity == "PODOCUMENT" || descriptor.Entity == "INVDOCUMENT" ? "PushMetaDataTemplateTransactions.xml" : "PushMetaData.xml";
            
            var metaDataDoc = new MetaDataDocument(ResourceHelper.GetEmbeddedResource(metaDataResource, typeof(PushDataTransposer).Assembly));
            if((descriptor.Entity == "SODOCUMENT" || descriptor.Entity == "PODOCUMENT" || descriptor.Entity == "INVDOCUMENT") && !string.IsNullOrEmpty(descriptor.DocPairId))
            {
                var docType = transformDef.TopRecordDefinition.FieldByName("transactiontype").GetXmlNode().InnerText;
                // When the top record's transactiontype field is empty, the DocPairId from the
                // importid is stored as the transactiontype option, so a document type is still
                // set.
                if(string.IsNullOrEmpty(docType))
                {
                    transformDef.Options.SetProperty("transactiontype",descriptor.DocPairId, false);    
                }
            }

            // Update definitions look up the import id with the suffix added, so SODOCUMENT
            // becomes SODOCUMENT-Update.
            var entity = descriptor.Entity + (getUpdate ? UPDATE_ID_SUFFIX : string.Empty);
            var expositionImport = metaDataDoc[entity];
            transformDef.TransformType = TransformTypes.eWrite;
            transformDef.TransposeSystemImport(expositionImport, TranspositionOptions.TransposeCopyAll);
            SortTransFormDefinition(transformDef);
            
            return transformDef;
        }
        private static void SortTransFormDefinition(TransformDefinition transformDef)
        {
            bool isLegacy;
			// Sorting happens only when islegacyfunction parses as true; a missing or unparseable
			// value leaves field order unchanged.
			if (bool.TryParse(transformDef.Options.GetProperty("islegacyfunction"), out isLegacy) && isLegacy)
			{
				foreach (var recordDef in transformDef)
				{
					recordDef.Sort(new IntacctLegacyFieldSortAdapter());
				}
			}
        }
    }
}
