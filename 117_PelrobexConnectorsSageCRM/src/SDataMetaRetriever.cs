/*
 * Reads the Sage CRM SData schema and turns it into import metadata: a MetaDataDocument that lists
 * the imports, and, for one chosen import, a tree of RecordAttributes holding FieldAttributes.
 * CreateMetaDataSchema fetches and compiles the schema once per instance and caches it. GetImports
 * and UpdateImport both walk its complex types, whose names carry a kind suffix after "--" that
 * GetTypeFromName maps to SDataTypes. UpdateImport builds records through the recursive
 * CreateMetaRecord, then copies labels and plural names from top-level elements onto every record
 * gathered in a per-call cache keyed by record id. RunQuery pairs a transform definition with a
 * live-mode SDataQueryGenerator inside an SDataIterator.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.RTF;

#endregion

namespace Pelrobex.Connectors.SageCRM
{
	/// <summary>
	/// Summary description for SDataMetaRetriever.
	/// </summary>
	[ComVisible(false)]
	public class SDataMetaRetriever : Pelrobex.Connectors.SageCRM.IMetaDataRetriever, IDisposable
	{
		#region Enums, Structs and Constants

		/// <summary>
		/// These prefixes are registered on the schema before it is compiled, and element
		/// attributes are matched against "sme" to find the label, pluralName and relationship
		/// annotations.
		/// </summary>
		private const string NAMESPACE_SME					= "sme";
		private const string NAMESPACE_TNS					= "tns";
		private const string ELEM_ATTRIB_LABEL				= "label";

		private const string SCHEMA_URI_SME					= "http://schemas.sage.com/sdata/sme/2007";
		private const string SCHEMA_URI_TNS					= "http://schemas.sage.com/scrm";

		/// <summary>
		/// Schema type names take the form "name--kind". GetTypeName keeps the part before the
		/// separator, and GetTypeFromName maps the part after it to SDataTypes; for example,
		/// "contact--type" gives "contact" and typeType.
		/// </summary>
		private const string META_DATA_TYPE_SEPARATOR		= "--";
		/// <summary>
		/// The wildcard type. GetImports leaves it out of the import list, and CreateMetaRecord
		/// passes over a reference element of this type instead of throwing.
		/// </summary>
		private const string TYPE_ANY						= "any--type";

		#endregion Enums, Structs and Constants

		#region Member Variables

		private readonly SystemConnectorDTO	_system;

		/// <summary>
		/// Filled by the first successful CreateMetaDataSchema call and reused for the life of the
		/// instance; nothing here clears it.
		/// </summary>
		private XmlSchema					_schemaCache		= null;

		/// <summary>
		/// Nothing in this class sets it to true, so ValidationCallBack writes no output.
		/// </summary>
		private bool						_trace				= false;

		#endregion Member Variables

		#region Constructors and Destructors
		public SDataMetaRetriever(SystemConnectorDTO system)
		{
			_system					= system;
		}
		#endregion Constructors and Destructors

		#region Interface IMetaDataRetriever implementations

		// Execute query and return id iterator
		internal SDataIterator RunQuery(TransformDefinition transformDefinition)
		{
			// A new generator is built on each call, so each iterator starts paging from the first
			// page.
			return new SDataIterator(transformDefinition,
				new SDataQueryGenerator(true, transformDefinition), _system);
		}
		#endregion Interface IQueryRunner implementations

		#region Internal Methods
		/// <summary>
		/// The request, Read or Compile can throw. In that case _schemaCache stays null and the
		/// next call tries again. Compile is what fills ElementSchemaType and ContentTypeParticle,
		/// and CreateMetaRecord and GetReferencedTypeName depend on both.
		/// </summary>
		internal XmlSchema CreateMetaDataSchema()
		{
			if (_schemaCache == null)
			{
				XmlReader			reader	= SDataRequester.RunRequest("http://{0}/sdata/{1}j/sagecrm/-/$schema", _system);
				XmlSchema			schema	= XmlSchema.Read(reader, ValidationCallBack);
				XmlSchemaSet		schemaSet = new XmlSchemaSet();

				//checks it is a legal schema
				schemaSet.ValidationEventHandler += ValidationCallBack;
				schemaSet.Add(schema);

				schema.Namespaces.Add(NAMESPACE_SME, SCHEMA_URI_SME);
				schema.Namespaces.Add(NAMESPACE_TNS, SCHEMA_URI_TNS);

				schemaSet.Compile();
				XmlSchemaObjectTable			schemaTypes = schema.SchemaTypes;

				_schemaCache = schema;
			}

			return _schemaCache;
		}
		#endregion Internal Methods

		#region Private Methods

		/// <summary>
		/// Returns the document's import when one exists. Otherwise it returns a new import that
		/// uses importId as both id and name and is not added to the document; GetImports adds it
		/// itself through AddImport.
		/// </summary>
		private SystemImport GetCreateImport(MetaDataDocument metaDataDocument, string importId)
		{
			if (metaDataDocument.Contains(importId))
			{
				return metaDataDocument[importId];
			}
			else
			{
				return new SystemImport(importId, importId,
					GetUpdateOpertion(importId));
			}
		}
		/// <summary>
		/// Matches exact ids. For example, "orders" gives eSynchroniseImplicit, and any id not
		/// listed, such as "company", gives eUpdateInsert.
		/// </summary>
		private eERPUpdateOperation GetUpdateOpertion(string importId)
		{
			switch(importId)
			{
				case "phone":
				case "email":
				case "address":
					return
						eERPUpdateOperation.eUpdate;
				case "orders":
				case "quotes":
					return
						eERPUpdateOperation.eSynchroniseImplicit;
				default:
					return
						eERPUpdateOperation.eUpdateInsert;
			}
		}
		/// <summary>
		/// Only the top-level call (null parent) produces a mandatory record. An element whose type
		/// is complex and carries an sme relationship of "child" or "association" becomes a nested
		/// record, built recursively and stored in the import and cache instead of in this record's
		/// Fields. An element with a simple type becomes a field. A particle that is not a group
		/// produces a record with no fields.
		/// </summary>
		private RecordAttributes CreateMetaRecord(Dictionary<string, List<RecordAttributes>> recordCache,
			XmlSchema metaDataSchema, SystemImport import, RecordAttributes parentRecord, string typeName, object particle, bool recurseReferences)
		{
			RecordAttributes	record	= new RecordAttributes();

			record.Id					= typeName;
			record.Mandatory			= parentRecord == null;
			record.ParentId				= parentRecord != null ? parentRecord.Id : string.Empty;

			object				idFieldName		= null;
			SageCRMLookup		sageLookup	= new SageCRMLookup();

			string[]			returnFields		= {"bord_name"};
			string[]			includeBordIds		= {typeName.ToLower()};

			// idFieldName is the id field used in sdata to uniquely identify a record
			idFieldName	= sageLookup.LookupInterop(_system.SystemId, "custom_tables", ref returnFields, ref includeBordIds, "bord_idfield", false);

			if (particle is XmlSchemaGroupBase)
			{
				XmlSchemaGroupBase				group	= particle as XmlSchemaGroupBase;

				foreach (XmlSchemaObject child in group.Items)
				{
					XmlSchemaElement				element		= child as XmlSchemaElement;

					if (element != null)
					{
						string					name				= element.Name;
						XmlSchemaType			elemSchemaType		= element.ElementSchemaType;

						// TypeCode None means a complex type. When recurseReferences is false,
						// such an element matches neither branch and is dropped without an error.
						if (elemSchemaType != null && elemSchemaType.TypeCode == XmlTypeCode.None && recurseReferences)	// constructor record
						{
							if (element.UnhandledAttributes != null)
							{
								foreach (XmlAttribute attrib in element.UnhandledAttributes)
								{
									string		prefix		= attrib.Prefix;
									string		localName	= attrib.LocalName;
									string		value		= attrib.Value;

									if (prefix == NAMESPACE_SME && localName == GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_RELATIONSHIP
										&& (value == "child" || value == "association"))
									{
										RecordAttributes				rec			= null;

										// Child records are built with recursion switched on,
										// while associations are built with it off. An associated
										// record therefore collects only its simple fields, which
										// keeps the depth bounded.
										bool						refAssoc			= value != "association";
										// GetReferencedTypeName unwraps the list type to its item
										// type, or throws when the type is not a single-item list.
										XmlQualifiedName			refTypeName			= GetReferencedTypeName(metaDataSchema, elemSchemaType);
										XmlSchemaParticle			refParticle			= (metaDataSchema.SchemaTypes[refTypeName] as XmlSchemaComplexType).ContentTypeParticle;

										rec					= CreateMetaRecord(recordCache, metaDataSchema, import, record,
																GetTypeName(refTypeName.Name), refParticle, refAssoc);

										rec.Attributes.Add(GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_RELATIONSHIP, value);
										AddRecordToCache(recordCache, import, rec);
									}
								}
							}
							else
							{
								// A complex element that carries no annotations is rejected unless
								// its type is the wildcard.
								if (elemSchemaType.Name != TYPE_ANY)
								{
									throw new SageCRMImportException(string.Format(SageCRMRsrc.SDATA_PARSE_UNKNOWN_CHILD_DATA_REFERENCE,
										name), string.Empty);
								}
							}
						}
						else if (elemSchemaType != null && elemSchemaType.TypeCode != XmlTypeCode.None)	// field
						{
							FieldAttributes				field		= new FieldAttributes();

							field.Id						= name;
							field.FieldType					= ConvertSchemaType(elemSchemaType);

							// For example, a lookup result of "Comp_CompanyId" marks the field
							// named "comp_companyid" as the identifier.
							if (idFieldName != null)
								if (field.Id == ((string)idFieldName).ToLower())
									AddIdFieldToTransform(record, field);

							if (!string.IsNullOrEmpty(elemSchemaType.Name) && GetTypeFromName(elemSchemaType.Name) == SDataTypes.typeEnum)
							{
								// For example, a type named "status--enum" stores selecttype
								// "status".
								string				selectType		= elemSchemaType.Name.Substring(0, elemSchemaType.Name.IndexOf("--enum"));

								// using select type msg format
								field.Attributes.Add("selecttype", selectType);
							}

							if (element.UnhandledAttributes != null)
							{
								foreach (XmlAttribute attrib in element.UnhandledAttributes)
								{
									string			prefix		= attrib.Prefix;
									string			localName	= attrib.LocalName;
									string			value		= attrib.Value;

									if (prefix == NAMESPACE_SME && localName == ELEM_ATTRIB_LABEL)
									{
										field.Description		= value;
									}
								}
							}

							record.Fields.Add(field);
						}
					}
				}
			}

			return record;
		}

		/// <summary>
		/// bool.ToString gives "True". The record keeps the identifier field's id so that writers
		/// can find it.
		/// </summary>
		private void AddIdFieldToTransform(RecordAttributes record, FieldAttributes field)
		{
			field.IsWriteBack										= true;
			field.Attributes.Add(GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_IDENTIFIER, true.ToString());
			record.Attributes.Add(GlobalResources.SAGE_CRM_IMPORT_ATTRIB_IDENTIFIER_FLD, field.Id);
		}

		/// <summary>
		/// Succeeds only for a schema type whose suffix is "list" and whose content is a group
		/// holding exactly one element; it returns that element's type name. Every other shape ends
		/// in SageCRMImportException.
		/// </summary>
		private XmlQualifiedName GetReferencedTypeName(XmlSchema metaDataSchema, XmlSchemaType type)
		{
			XmlQualifiedName				qname		= type.QualifiedName;

			if (metaDataSchema.SchemaTypes.Contains(qname))
			{
				XmlSchemaObject				refObject	= metaDataSchema.SchemaTypes[qname];
				SDataTypes					refDataType	= GetTypeFromName(qname.Name);

				if (refDataType == SDataTypes.typeList)
				{
					if (refObject is XmlSchemaComplexType)
					{
						XmlSchemaParticle			refParticle	= (refObject as XmlSchemaComplexType).ContentTypeParticle;

						if (refParticle is XmlSchemaGroupBase)
						{
							XmlSchemaObjectCollection			children	= (refParticle as XmlSchemaGroupBase).Items;

							if (children.Count == 1)
							{
								XmlSchemaElement					listItem	= children[0] as XmlSchemaElement;

								if (listItem != null)
								{
									return listItem.ElementSchemaType.QualifiedName;
								}
							}
						}
					}
				}
			}

			throw (new SageCRMImportException(string.Format(SageCRMRsrc.SDATA_PARSE_UNDEFINED_TYPE_REFERENCE,
				type.QualifiedName), string.Empty));
		}
		private string GetTypeName(string fullName)
		{
			int				sepPos	= fullName.IndexOf(META_DATA_TYPE_SEPARATOR);

			if (sepPos != -1)
			{
				return fullName.Substring(0, sepPos);
			}
			else
				return fullName;
		}
		/// <summary>
		/// The suffix is prefixed with "type" and parsed case-insensitively, so "x--enum" gives
		/// typeEnum. A suffix that matches no member makes Enum.Parse throw, and that exception is
		/// passed on unchanged. A name without "--" gives typeNone.
		/// </summary>
		private SDataTypes GetTypeFromName(string fullName)
		{
			try
			{
				int				sepPos	= fullName.IndexOf(META_DATA_TYPE_SEPARATOR);

				if (sepPos != -1)
				{
					string				sType		= "type" + fullName.Substring(sepPos + 2);

					return (SDataTypes)Enum.Parse(typeof(SDataTypes), sType, true);
				}
				else
					return SDataTypes.typeNone;
			}
			catch (Exception)
			{
				throw;
			}
		}
		/// <summary>
		/// Null, Duration and every type code not listed map to eString, and all integer variants
		/// become eLongInt.
		/// </summary>
		private IntManFieldTypeEnum ConvertSchemaType(XmlSchemaType type)
		{
			if (type == null)
				return IntManFieldTypeEnum.eString;

			switch(type.TypeCode)
			{
				case XmlTypeCode.Boolean:
					return IntManFieldTypeEnum.eBoolean;

				case XmlTypeCode.DateTime:
				case XmlTypeCode.Time:
				case XmlTypeCode.Date:
					return IntManFieldTypeEnum.eDate;

				case XmlTypeCode.Decimal:
				case XmlTypeCode.Float:
				case XmlTypeCode.Double:
					return IntManFieldTypeEnum.eDecimal;

				case XmlTypeCode.Integer:
				case XmlTypeCode.NonPositiveInteger:
				case XmlTypeCode.NegativeInteger:
				case XmlTypeCode.Long:
				case XmlTypeCode.Int:
				case XmlTypeCode.Short:
				case XmlTypeCode.Byte:
				case XmlTypeCode.NonNegativeInteger:
				case XmlTypeCode.UnsignedLong:
				case XmlTypeCode.UnsignedInt:
				case XmlTypeCode.UnsignedShort:
				case XmlTypeCode.UnsignedByte:
				case XmlTypeCode.PositiveInteger:
					return IntManFieldTypeEnum.eLongInt;

				case XmlTypeCode.Duration:
				default:
					return IntManFieldTypeEnum.eString;

			}
		}
		/// <summary>
		/// The import indexer keeps only the last record stored under an id, while the cache list
		/// keeps every one of them. UpdateImport relies on this so that it can relabel each copy.
		/// </summary>
		private void AddRecordToCache(Dictionary<string, List<RecordAttributes>> recordCache, SystemImport import, RecordAttributes record)
		{
			string				key		= record.Id;

			import[key]				= record;

			if (!recordCache.ContainsKey(key))
			{
				recordCache.Add(key, new List<RecordAttributes>());
			}
			recordCache[key].Add(record);
		}
		private void ValidationCallBack(object sender, ValidationEventArgs args)
		{
			if (_trace)
			{
				if (args.Severity == XmlSeverityType.Warning)
					System.Diagnostics.Debug.WriteLine("\tWarning: Matching schema not found.  No validation occurred."
						+ args.Message);
				else
					System.Diagnostics.Debug.WriteLine("\tValidation error: " + args.Message);
			}
		}
		#endregion Private Methods

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion

		#region IMetaDataRetriever Members

		/// <summary>
		/// The first pass adds one import per "--type" complex type. The second pass names imports
		/// from the sme:label of the top-level element with the same name. An element that matches
		/// no type gets a new import through GetCreateImport; that import is labelled but never
		/// added.
		/// </summary>
		public MetaDataDocument GetImports()
		{
			TraceWriter.WriteTrace("SDataMetaRetriever - GetImports");
			MetaDataDocument				ret			= new MetaDataDocument();
			Dictionary<string, List<RecordAttributes>>	recordCache	= new Dictionary<string, List<RecordAttributes>>();
			XmlSchema						metaDataSchema	= CreateMetaDataSchema();

			foreach(XmlSchemaType type in metaDataSchema.SchemaTypes.Values)
			{
				XmlSchemaComplexType		elementType	= type as XmlSchemaComplexType;

				if (elementType != null)
				{
					string					qname		= elementType.Name;
					SDataTypes				metaType	= GetTypeFromName(qname);

					qname			= GetTypeName(qname);

					// For example, "any--type" is skipped, but "opportunity--type" becomes an
					// import called "opportunity".
					if (metaType == SDataTypes.typeType && qname != GetTypeName(TYPE_ANY))	// cull list of types that are below resource level
					{
						SystemImport					import		= GetCreateImport(ret, qname);

						ret.AddImport(import);
					}
				}
			}

			foreach (XmlSchemaElement element in metaDataSchema.Elements.Values)
			{
				string					qname	= element.Name;

				if (element.UnhandledAttributes != null)
				{
					SystemImport				import		= GetCreateImport(ret, qname);

					foreach (XmlAttribute attrib in element.UnhandledAttributes)
					{
						if (attrib.Prefix == NAMESPACE_SME && attrib.LocalName == ELEM_ATTRIB_LABEL)
						{
							import.Name			= attrib.Value;
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Builds the record tree only for the first complex type whose stripped name equals
		/// importId and whose kind is type, then stops. If no type matches, import stays null and
		/// the second loop does nothing.
		/// </summary>
		public void UpdateImport(MetaDataDocument metaDataDocument, bool includeAssociations, string importId)
		{
			TraceWriter.WriteTrace("SDataMetaRetriever - GenerateMetaData - includeAssociations - " + includeAssociations.ToString());
			SystemImport							import		= null;
			Dictionary<string, List<RecordAttributes>>	recordCache	= new Dictionary<string, List<RecordAttributes>>();
			XmlSchema								metaDataSchema	= CreateMetaDataSchema();

			foreach(XmlSchemaType type in metaDataSchema.SchemaTypes.Values)
			{
				XmlSchemaComplexType					elementType	= type as XmlSchemaComplexType;

				if (elementType != null)
				{
					string							qname		= elementType.Name;
					SDataTypes						metaType	= GetTypeFromName(qname);

					qname			= GetTypeName(qname);

					if (metaType == SDataTypes.typeType && qname != TYPE_ANY && qname == importId)	// cull list of types that are below resource level
					{
						import			= GetCreateImport(metaDataDocument, importId);

						// The top record has no parent, so it is mandatory and becomes the root of
						// every ParentId chain.
						RecordAttributes		record	= CreateMetaRecord(recordCache, metaDataSchema, import, null, importId, elementType.ContentTypeParticle, true);

						AddRecordToCache(recordCache, import, record);
						break;
					}
				}
			}

			foreach(XmlSchemaElement element in metaDataSchema.Elements.Values)
			{
				string					qname	= element.Name;

				// Only top-level elements whose names are records of this import are annotated.
				if (import != null && import.Contains(qname))
				{
					RecordAttributes		record	= import[qname];

					if (element.UnhandledAttributes != null)
					{
						foreach (XmlAttribute attrib in element.UnhandledAttributes)
						{
							string			prefix		= attrib.Prefix;
							string			localName	= attrib.LocalName;

							if (prefix == NAMESPACE_SME && localName == ELEM_ATTRIB_LABEL)
							{
								string				value		= attrib.Value;

								if (qname == importId)
									import.Name			= value;
								// Both the import's stored record and every cached record with the
								// same id are updated, because the import keeps only one of them.
								record.Description		= value;

								if (recordCache.ContainsKey(qname))
									foreach (RecordAttributes child in recordCache[qname])
									{
										RecordAttributes				rec		= child;

										rec.Description					= value;
									}
							}
							else if (prefix == NAMESPACE_SME && localName == "pluralName")
							{
								string				value		= attrib.Value;

								// pluralName is the attribute name that GenIncludesRecursive reads
								// from transform records to build include paths.
								record.Attributes["pluralName"]	= value;

								if (recordCache.ContainsKey(qname))
									foreach(RecordAttributes child in recordCache[qname])
									{
										RecordAttributes				rec		= child;

										rec.Attributes["pluralName"]	= value;
									}
							}
						}
					}
				}
			}
		}
	}
		#endregion Interface Implementation
}
