/*
 * Builds and caches the import metadata of a Sage X3 connector from the X3 SOAP web service.
 * Setting ConnectorSettings logs on and captures the description-attribute name from the logon
 * language. On first use, or when a different system object is set, it also clears the per-import
 * loaded flags and registers one SystemImport per published web service. Setting ImportType
 * afterwards loads that import's records the first time it is chosen. The top group becomes one
 * record and every other group becomes a child record, with one field per Input or Display field.
 * Object services also get their key indexes. ConnectorSettings must therefore be set before
 * ImportType, which logs on with _system and uses _fldDescriptionAttribute.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Pelrobex.Utils;
using RU = Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Connectors.SageX3.X3WebService;
using Pelrobex.Resources;
using GR = Pelrobex.Resources.GlobalResources;

namespace Pelrobex.Connectors.SageX3
{
	
	public class SageX3MetaDataExtender : ICustomMetaExtender
	{
		private const string SOAP_CLIENT_CONFIG = "SOAPClient.config";

		private const string XPATH_TOP_NODE = "/ADXDOC";
		private const string XPATH_OUTER_SCREEN_BLOCK_NODE = "/ADXDOC/ADXDATA";
		private const string XPATH_OUTER_OBJ_KEY_NODE = "/ADXDOC/ADXREAD";
		private const string XPATH_DIMENSION_SRCH = "GRP[@DIM{0}]";
		/// <summary>
		/// Only fields whose MOD is Input or Display become record fields, so Hidden fields never
		/// appear in the metadata.
		/// </summary>
		private const string XPATH_FIELD_SRCH = "FLD[@MOD='Input' or @MOD='Display']";
		private const string XPATH_TOP_DIMENSION_ID = "1";
		private const string XPATH_TOP_DIMENSION = "='1'";
		private const string XPATH_CHILD_DIMENSIONS = "!='1'";

		private const string FLD_MODIFIER_ATTRIB = "MOD";
		private const string FLD_TYPE_ATTRIB = "TYP";
		/// <summary>
		/// Joined to the logon language in ConnectorSettings to name the attribute that holds a
		/// field's caption in that language, C_ followed by _x3Logon.Language.
		/// </summary>
		private const string FLD_DESC_PFX_ATTRIB = "C_";
		private const string DIM_NAME_ATTRIB = "NAM";

		private const string MODIFIER_DISPLAY = "Display";
		private const string MODIFIER_INPUT = "Input";
		private const string MODIFIER_HIDDEN = "Hidden";

		private const string CONNECTOR_BITMAP = "PushIcon.bmp";

		private MetaDataDocument _metaDataDocument;

		private SystemConnectorDTO _system;
		private SageX3Logon _x3Logon;

		private string _fldDescriptionAttribute;
        private string _currentImport;
		/// <summary>
		/// Keyed by import name and true once ImportType has built that import's records, so
		/// choosing the same import again skips the web-service call; it is replaced whenever
		/// metadata is reloaded for a new system.
		/// </summary>
		private Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        public SageX3MetaDataExtender()
        {
            _metaDataDocument = new MetaDataDocument();
        }

		public Bitmap ConnectorBitmap
		{
			get {
				return new Bitmap(
					RU.ResourceHelper.GetEmbeddedResource(CONNECTOR_BITMAP, GetType().Assembly));
			}
		}

		public string PrettifiedConnectorName(string language)
		{
			return SageX3Rsrc.CONNECTOR_NAME;
		}

		public List<string> CustomRecordAttributes
		{
			get {
				return new List<string>();
			}
		}

		public List<string> CustomFieldAttributes
		{
			get {
				return new List<string>();
			}
		}

		public SystemConnectorDTO ConnectorSettings
		{
			get {
				return _system;
			}
			set {
				// Metadata is reloaded only on the first assignment or when a different system
				// instance is assigned; assigning the same instance again keeps the cached imports
				// and flags but still logs on afresh below.
				if (ReferenceEquals(_system, null) || !ReferenceEquals(_system, value))	{
					if (_x3Logon != null) {
						_x3Logon = null;
					}
					_fieldUpdateFlag = new Dictionary<string, bool>();
					LoadMetaDocument(value);
				}

				_x3Logon = new SageX3Logon();
				_x3Logon.Logon(value);

				_system = value;
				_fldDescriptionAttribute = FLD_DESC_PFX_ATTRIB + _x3Logon.Language;
			}
		}

		public string ImportType
		{
			get { return _currentImport; }
			set {
				OpenConnection(_system);
				CAdxWebServiceXmlCCClient c = _x3Logon.CreateClient();

				try	{
					// Import names are the WebServiceDescriptor strings registered by
					// QueryWebServicesPublicationService; an unknown name throws before any record
					// is added.
					if (! _metaDataDocument.Contains(value))
					{
						throw new SageX3MetaDataException(
                            string.Format(
							    SageX3Rsrc.META_DATA_UNKNOWN_OBJECT, value));
					}

					SystemImport import = _metaDataDocument[value];

					if (!_fieldUpdateFlag.ContainsKey(value) || !_fieldUpdateFlag[value])
					{
						WebServiceDescriptor wsd = WebServiceDescriptor.Parse(value);
						// The ZRLMPLEX publication first gets the fixed header and detail
						// multiplex records, then the records described by X3 as for any other
						// service.
						if (wsd.WebservicePublication == "ZRLMPLEX")
						{
                            CreateMultiplexImport(import);
						}

						CAdxResultXml result = c.getDescription(
							_x3Logon.CallContext, wsd.WebservicePublication);
						string msg = SageX3Message.ProcessResult(result);

						var xmlDoc = new XmlDocument();
						xmlDoc.LoadXml(result.resultXml);

						var	outerScreenBlockNode = xmlDoc.SelectSingleNode(XPATH_OUTER_SCREEN_BLOCK_NODE);

						string xpath = string.Format(
							XPATH_DIMENSION_SRCH, XPATH_TOP_DIMENSION);
						var dim1GroupNodes = outerScreenBlockNode.SelectNodes(xpath);
						
						// All dimension-1 groups are merged into this single top record, which
						// takes the NAM of the first group that has one.
						RecordAttributes topRecAttribs = CreateChildRecAttrib(
							wsd.WebservicePublication, string.Empty, dim1GroupNodes);

                        // The error and warning system fields are added after PopulateRecordAttrib
                        // has sorted the described fields, so they stay at the end of the top
                        // record.
                        AddFieldToRecordAttribute(
                            topRecAttribs, 
                            GR.TFM_SYSTEM_FLD_ERROR_MSG, 
                            GR.TFM_SYSTEM_FLD_ERROR_MSG);

                        AddFieldToRecordAttribute(
                            topRecAttribs, 
                            GR.TFM_SYSTEM_FLD_WARNING_MSG, 
                            GR.TFM_SYSTEM_FLD_WARNING_MSG);

						import.Records.Add(topRecAttribs);

						xpath = string.Format(
							XPATH_DIMENSION_SRCH, XPATH_CHILD_DIMENSIONS);
						var subBlockNodes = outerScreenBlockNode.SelectNodes(xpath);

						// Each group of any other dimension becomes its own record, parented to
						// the top record's Id.
						foreach (XmlNode subBlockNode in subBlockNodes)
						{
							import.Records.Add(CreateChildRecAttrib(
								value, topRecAttribs.Id, subBlockNode));					
						}

						// Keys are read from the ADXREAD block only for object services, and
						// AddKeys relies on the records, with their DIM attribute, already being
						// in the import.
						if (wsd.IsObjectService)
						{
							AddKeys(xmlDoc, import);
						}

						// The flag is set only when every step above completes, so an exception
						// leaves the import to be loaded again on the next selection.
						_fieldUpdateFlag[value] = true;
                    }

                    _currentImport = value;
                }
                finally {
                    // Drops the logon opened at the start of the setter even when loading throws.
                    CloseConnection();
                }
            }
		}

		public MetaDataDocument MetaDataDocument
		{
			get { return _metaDataDocument; }
		}

        public List<SystemImport> PermittedImports
        {
            // A new list is built on each call, so callers can reorder or trim it without changing
            // the document itself.
            get { return new List<SystemImport>(_metaDataDocument); }
        }

        /// <summary>
        /// For each dimension key node under ADXREAD, joins the NAM attributes of its index
        /// children with commas and stores the result as IDX on the record with the same DIM; for
        /// example, children with NAM A and B give "A,B".
        /// </summary>
        private void AddKeys(XmlDocument resultDocument, SystemImport import)
		{
			var objKeyNode = resultDocument.SelectSingleNode(XPATH_OUTER_OBJ_KEY_NODE);

			foreach (XmlNode dimensionKeysNode in objKeyNode.ChildNodes)
			{
				RU.AttributeHelper keyNodeAttrib
					= new AttributeHelper(dimensionKeysNode);

				string dimensionId = keyNodeAttrib.AttributeByName("DIM");
				string indexFields = string.Empty;

				foreach (XmlNode indexNode in dimensionKeysNode.ChildNodes)
				{
					RU.AttributeHelper idxAttrib
						= new AttributeHelper(indexNode);

					// The comma is added only between names, so a single index field gives no
					// trailing separator.
					if (!string.IsNullOrEmpty(indexFields)) indexFields += ",";
					indexFields += idxAttrib.AttributeByName(DIM_NAME_ATTRIB);
				}

				RecordAttributes record = import.Records.Find(
					o => o.Attributes["DIM"] == dimensionId);
			
				record.Attributes.Add("IDX", indexFields);
			}
		}

		private void LoadMetaDocument(SystemConnectorDTO system)
		{
			// A fresh document is created so that imports listed for a previous system do not
			// remain.
			_metaDataDocument = new MetaDataDocument();

			QueryWebServicesPublicationService(system);
		}

		private void OpenConnection(SystemConnectorDTO system)
		{
			_x3Logon = new SageX3Logon();
			_x3Logon.Logon(system);
		}

		#region "SystemImport Creation Helper methods"

		/// <summary>
		/// Merges every group in the list into one record: Id is taken from the first group whose
		/// NAM is non-empty, DIM is kept from the first group, and the fields of all groups
		/// accumulate.
		/// </summary>
		private RecordAttributes CreateChildRecAttrib(
			string objectId, string parentId, XmlNodeList groupNodes)
		{
			var recAttrib = new RecordAttributes();

			foreach (XmlNode groupNode in groupNodes)
			{
				RU.AttributeHelper groupAttrib = new AttributeHelper(groupNode);
				string dimensionId = groupAttrib.AttributeByName("DIM");

				if (string.IsNullOrEmpty(recAttrib.Id))
				{
					recAttrib.Id = groupAttrib.AttributeByName(DIM_NAME_ATTRIB);
				}

				recAttrib.ParentId = parentId;
				recAttrib.Description = recAttrib.Id;

				XmlNodeList fieldNodes = groupNode.SelectNodes(XPATH_FIELD_SRCH);
				PopulateRecordAttrib(recAttrib, fieldNodes, objectId, dimensionId);
			}

			return recAttrib;
		}

		/// <summary>
		/// Builds one record from a single group, taking Id from its NAM and keeping its DIM.
		/// </summary>
		private RecordAttributes CreateChildRecAttrib(
			string objectId, string parentId, XmlNode groupNode)
		{
			var recAttrib = new RecordAttributes();
			RU.AttributeHelper groupAttrib = new AttributeHelper(groupNode);
			string dimensionId = groupAttrib.AttributeByName("DIM");

			recAttrib.Id = groupAttrib.AttributeByName(DIM_NAME_ATTRIB);
			recAttrib.ParentId = parentId;
			recAttrib.Description = recAttrib.Id;

			XmlNodeList fieldNodes = groupNode.SelectNodes(XPATH_FIELD_SRCH);
			PopulateRecordAttrib(recAttrib, fieldNodes, objectId, dimensionId);

			return recAttrib;
		}

		private void PopulateRecordAttrib(
			RecordAttributes recAttrib, XmlNodeList fieldList, string objectId, string dimensionId)
		{
			// When several groups feed one record, the first group's dimension is kept and the
			// later ones are ignored.
			if (!recAttrib.Attributes.ContainsKey("DIM"))
			{
				recAttrib.Attributes.Add("DIM", dimensionId);
			}

			foreach (XmlNode fieldNode in fieldList)
			{
				bool isArray = false;
				int dimension = 0;
				RU.AttributeHelper fieldAttrib = new AttributeHelper(fieldNode);
				string blockOrigin = fieldAttrib.AttributeByName("X3BLORIG");
				string fieldName = fieldAttrib.AttributeByName(DIM_NAME_ATTRIB);

				// A DIM attribute on a field marks it as an array and gives its element count.
				if (fieldAttrib.HasAttribute("DIM"))
				{
					isArray = true;
					dimension = RU.Converter.ConvertTo<int>(fieldAttrib.AttributeByName("DIM"));
				}

				if (!isArray)
				{
					string fldName = SageX3FieldDefinition.GenerateFldName(blockOrigin, fieldName);
					string description = string.Format("({0}) {1}", blockOrigin, fieldName);
					AddFieldToRecordAttribute(recAttrib, objectId, fieldAttrib, fldName, description);
				}
				else
				{
					// Each element becomes its own field, indexed from zero; for example, block
					// BLK, field QTY and DIM 3 give descriptions "(BLK) QTY(0)", "(BLK) QTY(1)"
					// and "(BLK) QTY(2)".
					for (int idx = 0; idx < dimension; idx++)
					{
						string fldName = SageX3FieldDefinition.GenerateFldName(blockOrigin, fieldName, idx);
						string description = string.Format("({0}) {1}({2})", blockOrigin, fieldName, idx);
						AddFieldToRecordAttribute(recAttrib, objectId, fieldAttrib, fldName, description);
					}
				}
			}

			// Sorting by description orders fields by bracketed block origin first and then by
			// field name, because every description starts with "(block)".
			recAttrib.Fields.Sort((f1, f2) => f1.Description.CompareTo(f2.Description));
		}

		/// <summary>
		/// Adds a header record SubPrgHeader with SUB_METH, the numbered input fields, the numbered
		/// return fields and the error and warning fields. It also adds a detail record
		/// SubPrgDetail, parented to the header, with the same numbered input fields.
		/// </summary>
		private void CreateMultiplexImport(SystemImport import)
		{
			var headerRecord = new RecordAttributes();
			headerRecord.Id = "SubPrgHeader";
			headerRecord.Description = SageX3Rsrc.MULTI_PLEX_HDR_DESC;

			AddFieldToRecordAttribute(headerRecord, "SUB_METH", SageX3Rsrc.MULTI_PLEX_FLD_SUB_NAME);
			AddInputFieldsToImport(headerRecord);
			AddFieldsToMultiplexImport(headerRecord, SageX3Constants.MULTI_PLEX_RTN_FLD_CNT, "RTNFLD{0}");

			AddFieldToRecordAttribute(
				headerRecord, 
				GR.TFM_SYSTEM_FLD_ERROR_MSG, 
				GR.TFM_SYSTEM_FLD_ERROR_MSG);

			AddFieldToRecordAttribute(
				headerRecord, 
				GR.TFM_SYSTEM_FLD_WARNING_MSG, 
				GR.TFM_SYSTEM_FLD_WARNING_MSG);

			import.Records.Add(headerRecord);

			var detailRecord = new RecordAttributes();
			detailRecord.Id = "SubPrgDetail";
			detailRecord.ParentId = "SubPrgHeader";
			detailRecord.Description = SageX3Rsrc.MULTI_PLEX_DTL_DESC;

			import.Records.Add(detailRecord);
			AddInputFieldsToImport(detailRecord);
		}

		private void AddInputFieldsToImport(RecordAttributes recAttribs)
		{
			AddFieldsToMultiplexImport(recAttribs, SageX3Constants.MULTI_PLEX_FLD_CNT, "FLD{0}");
		}

		private void AddFieldsToMultiplexImport(RecordAttributes recAttribs, int count, string fldPfx)
		{
			// Numbering starts at 1, so a count of 3 with "FLD{0}" gives FLD1, FLD2 and FLD3.
			for (int idx = 1; idx <= count; idx++)
			{
				string fieldName = string.Format(fldPfx, idx);
				AddFieldToRecordAttribute(recAttribs, fieldName, fieldName);
			}
		}

		private void AddFieldToRecordAttribute(
			RecordAttributes recAttrib, string fieldName, string description)
		{
			var field = new FieldAttributes();
			field.Id = fieldName;
			field.Description = description;
			recAttrib.Fields.Add(field);
		}

		private void AddFieldToRecordAttribute(
			RecordAttributes recAttrib, 
			string objectId, 
			RU.AttributeHelper attrib, 
			string fieldName, 
			string description)
		{
			var field = new FieldAttributes();
			field.Id = fieldName;
			// Only Display fields are marked IsWriteBack; Input fields, the only other mode the
			// field search lets through, stay false.
			field.IsWriteBack = attrib.AttributeByName(FLD_MODIFIER_ATTRIB) == MODIFIER_DISPLAY;

			string fieldType = attrib.AttributeByName(FLD_TYPE_ATTRIB);
			field.Attributes.Add(FLD_TYPE_ATTRIB, fieldType);

			// Only Char fields carry a LEN attribute.
			if (fieldType == "Char")
			{
				field.Attributes.Add("LEN", attrib.AttributeByName("LEN"));
			}

			field.Description = description;
			// The language-specific caption is appended when X3 supplied one, for example "(BLK)
			// QTY - Quantity"; without it the description is left as passed in.
			field.Description += attrib.HasAttribute(_fldDescriptionAttribute)
				? " - " + attrib.AttributeByName(_fldDescriptionAttribute)
				: string.Empty;

			recAttrib.Fields.Add(field);
		}

		#endregion

        /// <summary>
        /// Queries the AWEB object with no key filters and at most 999 rows, then registers each
        /// listed publication apart from AWEB itself as a SystemImport named by its descriptor
        /// string.
        /// </summary>
        private void QueryWebServicesPublicationService(SystemConnectorDTO system)
        {
			OpenConnection(system);

			CAdxWebServiceXmlCCClient c = _x3Logon.CreateClient();
			var result = c.query(
				_x3Logon.CallContext, 
				"AWEB", 
				new CAdxParamKeyValue[0], 
				999);

			string msg = SageX3Message.ProcessResult(result);

			var doc = new XmlDocument();
			doc.LoadXml(result.resultXml);

			List<SystemImport> objectImports = new List<SystemImport>(); 
            List<SystemImport> subprogImports = new List<SystemImport>();
			XmlNodeList nodes = doc.SelectNodes("/RESULT/LIN");

            foreach (XmlNode node in nodes)
			{
				XmlNode publiNode = node.SelectSingleNode("FLD[@NAME='PUBLI']");
				XmlNode descNode = node.SelectSingleNode("FLD[@NAME='TEXTE']");		

				if (publiNode.InnerText != "AWEB")
				{
					// A row counts as an object service when its OBJET field is non-empty;
					// otherwise it is treated as a subprogram.
					bool isObjService = ! string.IsNullOrEmpty(
						node.SelectSingleNode("FLD[@NAME='OBJET']").InnerText);

					var descr = new WebServiceDescriptor
					{
						WebservicePublication = publiNode.InnerText,
						IsObjectService = isObjService,
					};

					string fmt = isObjService 
						? SageX3Rsrc.META_WEBSERVICE_OBJECT_FMT 
						: SageX3Rsrc.META_WEBSERVICE_SUBPROG_FMT;

					// The publication name stands in as the description when TEXTE is empty.
					string dataDesc = string.Format(
						fmt, 
						string.IsNullOrEmpty(descNode.InnerText) 
							? publiNode.InnerText 
							: descNode.InnerText);

                    // Object services are read, then modified or saved; subprograms only create.
                    eERPUpdateOperation erpFlag = isObjService 
                        ? eERPUpdateOperation.eUpdateInsert
						: eERPUpdateOperation.eInsert;

					SystemImport import = new SystemImport(
						descr.ToString(), dataDesc, erpFlag);

					if (isObjService)
					{ 
                        objectImports.Add(import);
					}
					else
					{
						subprogImports.Add(import);
					}
				}
			}

            // Each kind is sorted by name on its own, and object services are added to the
            // document before subprograms.
            objectImports.Sort((s1, s2) => s1.Name.CompareTo(s2.Name));
            subprogImports.Sort((s1, s2) => s1.Name.CompareTo(s2.Name));

            objectImports.ForEach(i => _metaDataDocument.AddImport(i));
            subprogImports.ForEach(i => _metaDataDocument.AddImport(i));
        }

        private void CloseConnection()
		{
			if (_x3Logon != null) {
				_x3Logon = null;
			}
		}
    }
}
