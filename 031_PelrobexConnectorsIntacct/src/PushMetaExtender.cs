/*
 * Supplies write-side metadata for an Intacct system. Setting ConnectorSettings loads the embedded
 * push template and adds one import for each transaction type the system reports for each document
 * template. Setting ImportType then adds subtotal and custom fields to the chosen import, using
 * the stored settings to query the system. PermittedImports throws until the settings have been
 * set.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Drawing;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils;

#endregion

// ReSharper disable once CheckNamespace
namespace Pelrobex.Connectors.Intacct
{
    /// <summary>Meta data extender for the PushXML DataInterop web service connection.</summary>
    public class PushMetaExtender : ICustomMetaExtender
    {
        #region Internal Constants

        internal const string META_DOCUMENT = "PushMetaData.xml";

        #endregion

        #region Private Members

        private MetaDataDocument _metaDocument;
        private SystemConnectorDTO _connectorSettings;
        private string _currentImportId;

        #endregion

        #region ICustomMetaExtender Members
        /// <summary>
        /// Loads a new bitmap from the embedded resource on every read.
        /// </summary>
        public Bitmap ConnectorBitmap { get => new Bitmap(ResourceHelper.GetEmbeddedResource("Intacct.bmp", GetType().Assembly)); }
        public SystemConnectorDTO ConnectorSettings
        {
            get
            {
                return _connectorSettings;
            }
            set
            {
                // The document is rebuilt only for the first settings or for a new SystemId. The
                // selected import is cleared so that its fields are loaded again against the new
                // system.
                if (_connectorSettings == null || _connectorSettings.SystemId != value.SystemId)
                {
                    var document = new MetaDataDocument(ResourceHelper.GetEmbeddedResource(META_DOCUMENT, GetType().Assembly));
                    AddTemplatedImports(document,value);
                    _metaDocument = document;
                    _currentImportId = null;
                }
                // The settings are always kept, so changed credentials reach the later lookups.
                _connectorSettings = value;
            }
        }
        public List<string> CustomFieldAttributes
        {
            get
            {
                return new List<string>
				{
                    "xpath",
                    "fieldOrder",
                    "isrelative",
					"usecdata",
					"export",
					"lookup",
					"islegacycustom"
                };
            }
        }
        public List<string> CustomRecordAttributes
        {
            get
            {
                return new List<string>
				{
					"xpath",
					"fieldOrder",
					"islegacycustom"
                };
            }
        }

        public string ImportType
        {
            get { return _currentImportId; }
            set
            {
                // Setting the same id again does nothing. The id is stored only at the end, so an
                // exception keeps the previous selection.
                if (_currentImportId == value)
                    return;
				
                var import = this.MetaDataDocument[value];
                EntityDescriptor descriptor = EntityDescriptor.Parse(value);
				// SODOCUMENT and PODOCUMENT need a document type in the import id. Without one,
				// the selection throws before any subtotal or custom field lookup.
				if((descriptor.Entity == "SODOCUMENT" || descriptor.Entity == "PODOCUMENT"))
				{
                    if(string.IsNullOrEmpty( descriptor.DocPairId))
                    {
                        throw new IntacctException(IntacctRsrc.TRANSACTIONTYPE_NULL_EXCEPTION);    
                    }
					IntacctProcessMetaDocument.PopulateSubTotalFields(value,_connectorSettings,import);
				}
				
				if (import != null)
				{
					foreach(var record in import)
					{
						foreach(var fieldRecord in record.Fields)
						{
							fieldRecord.Description = fieldRecord.Id;	
						}
						string actualEntity;
						// One descriptor is reused for every record. Its entity becomes the
						// record's metaobject attribute when present, or otherwise the record id,
						// so custom fields are looked up for each record's own object.
						descriptor.Entity =  record.Attributes.TryGetValue("metaobject", out actualEntity) ? actualEntity : record.Id;
                        IntacctProcessMetaDocument.PopulateCustomFields(descriptor,_connectorSettings,import,record);
					}
				}
                _currentImportId = value;
            }
        }

        public MetaDataDocument MetaDataDocument { get => _metaDocument; }

        public List<SystemImport> PermittedImports
        {
            get
            {
                if(_connectorSettings == null)
                {
                    throw new InvalidOperationException("SystemConnector has not been set.");
                }
                return new List<SystemImport>(_metaDocument);

            }
        }

        public string PrettifiedConnectorName(string language) => IntacctRsrc.CONNECTOR_NAME;
		#endregion

		private void AddTemplatedImports(MetaDataDocument metaDocument, SystemConnectorDTO connectorSettings )
		{
			var templateDocument = new MetaDataDocument(ResourceHelper.GetEmbeddedResource("PushMetaDataTemplateTransactions.xml", GetType().Assembly));
			foreach(var import in templateDocument)
			{
				// Templates ending in -Update are left out of the list, because PushDataTransposer
				// looks them up by that suffix for update definitions.
				if (import.Id.EndsWith("-Update", StringComparison.OrdinalIgnoreCase))
					continue;
				// Each remaining template is cloned once per transaction type the system returns.
				// No types means no imports for that template.
				var documentTypes =	IntacctProcessMetaDocument.GetTransactionTypes(connectorSettings, import.Id);

				foreach(var documentType in documentTypes)
				{
					EntityDescriptor descriptor = new EntityDescriptor
					{
						IsEntityHasDocType = true,
						Entity = import.Id,
						DocPairId = documentType 
					};
					
					// The clone's id and name both take the descriptor's string form, built from
					// the entity and the document type.
					var newId = descriptor.ToString();
					var clonedImport = (SystemImport)import.Clone();
					clonedImport.Id = newId;
					clonedImport.Name = newId;
					metaDocument.AddImport(clonedImport);
				}	
			}
		} 
    }
}
