/*
 * Builds import metadata for a CRM system from its SData XML schema. CreateMetaDataSchema fetches
 * and compiles the schema once per instance and caches it, and both GetImports and UpdateImport
 * walk its complex types. GetImports lists one import per type whose name ends in the "--type"
 * suffix and takes import names from the labels on top-level elements. UpdateImport builds the
 * record tree for one import by recursing through CreateMetaRecord, which follows child and
 * association references and marks identifier fields through a per-instance lookup cache. A local
 * recordCache gathers every record built under each type name, so labels and plural names can then
 * be copied onto all of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Schema;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Collections;
using Pelrobex.Resources;
using System.Linq;
using Pelrobex.JobDefinition;
using System.Xml;
using System.Net;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Class to retrieve meta data from a Sage CRM 6.x system 
    /// </summary>
    [ComVisible(false)]
    public class SDataMetaRetriever : IMetaDataRetriever, IDisposable
    {
        /// <summary>
        /// Connection data handed to the requester, the lookup and the query iterator.
        /// </summary>
        private readonly SystemConnectorDTO _system;
        private bool _trace = false;
        /// <summary>
        /// Filled only after a successful read and compile, and kept for the life of the instance,
        /// so later schema changes on the server are seen only by a new retriever.
        /// </summary>
        private XmlSchema _schemaCache;

        /// <summary>
        /// Maps a lowercased entity type name to the id-field name returned by the custom_tables
        /// lookup, so each type is looked up once per instance; a null result is cached too,
        /// because TryGetValue succeeds for a stored null.
        /// </summary>
        private Dictionary<string, string> _idFieldCache = new Dictionary<string, string>();

        /// <summary>
        /// Compared with attribute.Prefix on unhandled schema attributes, so they must equal the
        /// prefix strings the fetched schema itself uses, not just name the same namespace.
        /// </summary>
        private const string NAMESPACE_SME = "sme";
        private const string NAMESPACE_TNS = "tns";
        private const string ELEM_ATTRIB_LABEL = "label";
        private const string SCHEMA_URI_SME = "http://schemas.sage.com/sdata/sme/2007";
        private const string SCHEMA_URI_TNS = "http://schemas.sage.com/scrm";
        /// <summary>
        /// Schema type names have the form "&lt;entity&gt;--&lt;kind&gt;", for example
        /// "address--type" or "address--list"; GetTypeName keeps the part before the separator and
        /// GetTypeFromName parses the part after it.
        /// </summary>
        private const string META_DATA_TYPE_SEPARATOR = "--";
        private const string TYPE_ANY = "any" + META_DATA_TYPE_SEPARATOR + "type";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="system">The Sage CRM system data</param>
        public SDataMetaRetriever(SystemConnectorDTO system)
        {
            // Besides storing the system, the constructor overwrites the process-wide
            // ServicePointManager.SecurityProtocol, which applies to every later connection made
            // through ServicePoint in the application domain.
            _system = system;
            // Set ssl security as http://{0}/sdata/{1}j is https
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Iterates through the records in the Sage CRM system for a given transform
        /// </summary>
        /// <param name="transformDefinition">The transform definition being worked on</param>
        /// <returns>the iterator over the data</returns>
        internal SDataIterator RunQuery(TransformDefinition transformDefinition)
        {
            // Each call returns a fresh iterator with its own query generator, so iterators do not
            // share position or state.
            return new SDataIterator(transformDefinition, new SDataQueryGenerator(true, transformDefinition), _system);
        }

        /// <summary>
        /// Reads the Sage CRM Schema and create a .Net object to manipulate the data
        /// </summary>
        /// <returns>An .Net XmlSchema object</returns>
        internal XmlSchema CreateMetaDataSchema()
        {
            // If the fetch or compile throws, the cache stays null and the next call tries again.
            if (_schemaCache == null)
            {
                // Fetch the XSD from Sage CRM
                XmlSchema crmSchema = XmlSchema.Read(SDataRequester.RunRequest("http://{0}/sdata/{1}j/sagecrm/-/$schema", _system), ValidationCallBack);

                // Compile & Validate
                XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
                // With a handler attached, XmlSchemaSet reports compile errors and warnings to
                // ValidationCallBack instead of throwing them from Compile.
                xmlSchemaSet.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);
                xmlSchemaSet.Add(crmSchema);

                // Initialise the namespace manager with the Sage CRM specific namespaces
                crmSchema.Namespaces.Add(NAMESPACE_SME, SCHEMA_URI_SME);
                crmSchema.Namespaces.Add(NAMESPACE_TNS, SCHEMA_URI_TNS);

                // Validate
                xmlSchemaSet.Compile();

                // Compile fills post-compilation properties such as ElementSchemaType and
                // ContentTypeParticle, which CreateMetaRecord and GetReferencedTypeName read, so
                // the schema is cached only after Compile.
                _schemaCache = crmSchema;
            }
            return _schemaCache;
        }

        /// <summary>
        /// Returns the existing import with this id, or a new one named after its id that is not
        /// yet in the document; the caller adds it if it should be kept.
        /// </summary>
        private SystemImport GetCreateImport(MetaDataDocument metaDataDocument, string importId)
        {
            if (metaDataDocument.Contains(importId))
            {
                return metaDataDocument[importId];
            }
            else
            {
                return new SystemImport(importId, importId, GetUpdateOpertion(importId));
            }
        }

        /// <summary>
        /// Chooses the update operation from the import id: phone, email and address copy and link,
        /// orders and quotes use the unity operation, and every other id copies.
        /// </summary>
        private eERPUpdateOperation GetUpdateOpertion(string importId)
        {
            switch (importId)
            {
                case "phone":
                case "email":
                case "address":
                    return eERPUpdateOperation.ERPCopyAndLinkTypes;

                case "orders":
                case "quotes":
                    return eERPUpdateOperation.ERPUnityTypes;

                default:
                    return eERPUpdateOperation.ERPCopyTypes;
            }


        }


        /// <summary>
        /// Builds one record from a schema particle. Simple elements become fields. Complex
        /// elements carrying an sme relationship of child or association become child records,
        /// which are built recursively and stored through AddRecordToCache rather than returned.
        /// Only a record with no parent is mandatory. Child records recurse further, while
        /// associations are built with recurseReferences false. Example: a "company" root with a
        /// child "address" element yields the records company and address, and address has ParentId
        /// "company".
        /// </summary>
        private RecordAttributes CreateMetaRecord(Dictionary<string, List<RecordAttributes>> recordCache, XmlSchema metaDataSchema, SystemImport import, RecordAttributes parentRecord, string typeName, object particle, bool recurseReferences)
        {
            RecordAttributes record = new RecordAttributes();
            record.Id = typeName;
            record.Mandatory = (parentRecord == null);
            record.ParentId = (parentRecord != null) ? parentRecord.Id : string.Empty;

            string idFieldId = null;
            // The lookup key and the cache key are both lowercased, so differently cased type
            // names share one entry.
            string lookupEntityType = typeName.ToLower();
            if (!_idFieldCache.TryGetValue(lookupEntityType, out idFieldId))
            {
                string[] criteriaColumns = new string[] { "bord_name" };
                string[] criteriaValues = new string[] { lookupEntityType };
                // Finds the row in custom_tables whose bord_name equals the type and returns its
                // bord_idfield; every uncached type costs one lookup through a newly created
                // lookup object.
                idFieldId = CreateLookup().Lookup("custom_tables", criteriaColumns, criteriaValues, "bord_idfield", false);
                _idFieldCache.Add(lookupEntityType, idFieldId);
            }


            // Only sequence, choice or all groups are walked; any other particle yields a record
            // with no fields.
            if (particle is XmlSchemaGroupBase)
            {
                XmlSchemaGroupBase schemaBase = particle as XmlSchemaGroupBase;

                foreach (XmlSchemaObject schemaObject in schemaBase.Items)
                {
                    XmlSchemaElement schemaElement = schemaObject as XmlSchemaElement;

                    if (schemaElement != null)
                    {
                        string fieldId = schemaElement.Name;
                        XmlSchemaType elementType = schemaElement.ElementSchemaType;

                        // A complex-typed element has TypeCode None. With recursion off it falls
                        // through to the field branch and becomes a text field, because
                        // ConvertSchemaType maps None to ERPText.
                        if ((elementType != null && elementType.TypeCode == XmlTypeCode.None) && recurseReferences)
                        {
                            if (schemaElement.UnhandledAttributes != null)
                            {
                                foreach (XmlAttribute attribute in schemaElement.UnhandledAttributes)
                                {

                                    string prefix = attribute.Prefix;
                                    string localName = attribute.LocalName;
                                    string value = attribute.Value;

                                    if ((prefix == NAMESPACE_SME) && (localName == GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_RELATIONSHIP))
                                    {
                                        // A child keeps recursing into its own references, while
                                        // an association stops after one level, so the associated
                                        // record has only its fields and its own complex elements
                                        // become text fields.
                                        if ((value == "child") || (value == "association"))
                                        {
                                            bool recurse = (value != "association");
                                            XmlQualifiedName referencedTypeName = GetReferencedTypeName(metaDataSchema, elementType);
                                            XmlSchemaParticle referencedParticle = (metaDataSchema.SchemaTypes[referencedTypeName] as XmlSchemaComplexType).ContentTypeParticle;
                                            // Example: an element of list type "address--list"
                                            // whose single element has type "address--type"
                                            // produces a child record with id "address".
                                            RecordAttributes childRecord = CreateMetaRecord(recordCache, metaDataSchema, import, record, GetTypeName(referencedTypeName.Name), referencedParticle, recurse);
                                            childRecord.Attributes.Add(GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_RELATIONSHIP, value);
                                            // The record is also written to import[id], so a later
                                            // record with the same id replaces this one in the
                                            // import, while the cache keeps both.
                                            AddRecordToCache(recordCache, import, childRecord);
                                        }
                                    }
                                }
                            }
                            else if (elementType.Name != TYPE_ANY)
                            {
                                // A complex element with no unhandled attributes throws unless its
                                // type is "any--type". Elements that have attributes but no usable
                                // relationship are skipped silently.
                                throw new SageCRMImportException(string.Format(SageCRMRsrc.SDATA_PARSE_UNKNOWN_CHILD_DATA_REFERENCE, fieldId), string.Empty);
                            }
                        }
                        else
                        {
                            FieldAttributes fieldAttributes = new FieldAttributes();
                            fieldAttributes.Id = fieldId;
                            fieldAttributes.FieldType = ConvertSchemaType(elementType);


                            // Only the looked-up id is lowercased, so the schema element name must
                            // already be lowercase to match; a lookup result of "Addr_AddressId"
                            // matches the element "addr_addressid".
                            if (idFieldId != null && fieldAttributes.Id == idFieldId.ToLower())
                            {
                                AddIdFieldToTransform(record, fieldAttributes);
                            }

                            // For an inline (anonymous) type the name is empty, which the
                            // IsNullOrEmpty check filters out.
                            if (schemaElement.SchemaTypeName != null)
                            {
                                string typeFullName = schemaElement.SchemaTypeName.Name;

                                if (!string.IsNullOrEmpty(typeFullName) && GetTypeFromName(typeFullName) == SDataTypes.typeEnum)
                                {
                                    // Strips the enum suffix to give the select type;
                                    // "priority--enum" gives the selecttype "priority".
                                    string selectType = typeFullName.Substring(0, typeFullName.IndexOf("--enum"));
                                    fieldAttributes.Attributes.Add("selecttype", selectType);
                                }

                            }

                            if (schemaElement.UnhandledAttributes != null)
                            {
                                foreach (XmlAttribute attribute in schemaElement.UnhandledAttributes)
                                {

                                    string prefix = attribute.Prefix;
                                    string localName = attribute.LocalName;
                                    string value = attribute.Value;

                                    if ((prefix == NAMESPACE_SME) && (localName == ELEM_ATTRIB_LABEL))
                                    {
                                        // Example: the element "comp_name" labelled "Name" gets
                                        // the description "(comp_name) Name"; without a label the
                                        // description stays unset.
                                        fieldAttributes.Description = "(" + fieldAttributes.Id + ") " + value;
                                    }
                                }
                            }

                            record.Fields.Add(fieldAttributes);
                        }

                    }
                }
            }
            return record;
        }

        /// <summary>
        /// Marks the identifier field as written back, tags it with the identifier attribute and
        /// records its id under "idfld" on the record. It runs before the field is added to the
        /// record.
        /// </summary>
        private void AddIdFieldToTransform(RecordAttributes record, FieldAttributes field)
        {
            //mark this as a write back field
            field.IsWriteBack = true;

            field.Attributes.Add(GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_IDENTIFIER, "True");
            
            //export this field as an attribute to the xml
            record.Attributes.Add("idfld", field.Id);

        }
        /// <summary>
        /// Resolves the entity type behind a reference. The element's type must be a "--list"
        /// complex type whose content group holds exactly one element, and that element's type name
        /// is returned; for example "address--list" resolves to "address--type". Every other shape
        /// throws.
        /// </summary>
        private XmlQualifiedName GetReferencedTypeName(XmlSchema metaDataSchema, XmlSchemaType type)
        {
            XmlQualifiedName qualifiedName = type.QualifiedName;
            if (metaDataSchema.SchemaTypes.Contains(qualifiedName))
            {
                XmlSchemaObject objType = metaDataSchema.SchemaTypes[qualifiedName];
                if (GetTypeFromName(qualifiedName.Name) == SDataTypes.typeList)
                {
                    if (objType is XmlSchemaComplexType)
                    {
                        XmlSchemaParticle contentType = (objType as XmlSchemaComplexType).ContentTypeParticle;
                        if (contentType is XmlSchemaGroupBase)
                        {
                            XmlSchemaObjectCollection schemaObjects = (contentType as XmlSchemaGroupBase).Items;
                            if (schemaObjects.Count == 1)
                            {
                                XmlSchemaElement schemaElement = schemaObjects[0] as XmlSchemaElement;
                                if (schemaElement != null)
                                {
                                    return schemaElement.ElementSchemaType.QualifiedName;
                                }
                            }
                        }
                    }
                }
            }
            throw new SageCRMImportException(string.Format(SageCRMRsrc.SDATA_PARSE_UNDEFINED_TYPE_REFERENCE, type.QualifiedName), string.Empty);
        }

        /// <summary>
        /// Removes the kind suffix: "company--type" gives "company", and a name without the
        /// separator is returned unchanged.
        /// </summary>
        private string GetTypeName(string fullName)
        {
            int typeSeparatorIndex = fullName.IndexOf(META_DATA_TYPE_SEPARATOR);
            if (typeSeparatorIndex != -1)
            {
                return fullName.Substring(0, typeSeparatorIndex);
            }
            else
            {
                return fullName;
            }
        }


        /// <summary>
        /// Parses the suffix after the two-character separator, prefixed with "type",
        /// case-insensitively: "company--list" gives "typelist" and so SDataTypes.typeList. A name
        /// without the separator gives typeNone, and an unknown suffix makes Enum.Parse throw an
        /// ArgumentException.
        /// </summary>
        private SDataTypes GetTypeFromName(string fullName)
        {
            try
            {
                int typeSeparatorIndex = fullName.IndexOf(META_DATA_TYPE_SEPARATOR);
                if (typeSeparatorIndex != -1)
                {
                    string typeName = "type" + fullName.Substring(typeSeparatorIndex + 2);
                    return (SDataTypes)Enum.Parse(typeof(SDataTypes), typeName, true);
                }
                else
                {
                    return SDataTypes.typeNone;
                }
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Maps by XmlTypeCode, which for a derived simple type is the code of its built-in base,
        /// so a restriction of xs:decimal becomes ERPFloat. Booleans, date and time kinds, and
        /// numeric kinds get their own types; a null type and every other code give ERPText.
        /// </summary>
        private IntManFieldTypeEnum ConvertSchemaType(XmlSchemaType type)
        {
            if (type != null)
            {
                switch (type.TypeCode)
                {
                    case XmlTypeCode.Boolean:
                        return IntManFieldTypeEnum.ERPBoolean;
                    case XmlTypeCode.DateTime:
                    case XmlTypeCode.Time:
                    case XmlTypeCode.Date:
                        return IntManFieldTypeEnum.ERPDate;
                    case XmlTypeCode.Decimal:
                    case XmlTypeCode.Float:
                    case XmlTypeCode.Double:
                        return IntManFieldTypeEnum.ERPFloat;
                    case XmlTypeCode.Byte:
                    case XmlTypeCode.Int:
                    case XmlTypeCode.Integer:
                    case XmlTypeCode.Long:
                    case XmlTypeCode.NegativeInteger:
                    case XmlTypeCode.NonNegativeInteger:
                    case XmlTypeCode.NonPositiveInteger:
                    case XmlTypeCode.PositiveInteger:
                    case XmlTypeCode.Short:
                    case XmlTypeCode.UnsignedByte:
                    case XmlTypeCode.UnsignedInt:
                    case XmlTypeCode.UnsignedLong:
                    case XmlTypeCode.UnsignedShort:
                        return IntManFieldTypeEnum.ERPInteger;
                    case XmlTypeCode.AnyAtomicType:
                    case XmlTypeCode.Base64Binary:
                    case XmlTypeCode.Duration:
                    case XmlTypeCode.GMonth:
                    case XmlTypeCode.GMonthDay:
                    case XmlTypeCode.GDay:
                    case XmlTypeCode.GYear:
                    case XmlTypeCode.GYearMonth:
                    case XmlTypeCode.HexBinary:
                    case XmlTypeCode.Idref:
                    case XmlTypeCode.Item:
                    case XmlTypeCode.Language:
                    case XmlTypeCode.Name:
                    case XmlTypeCode.NCName:
                    case XmlTypeCode.NmToken:
                    case XmlTypeCode.NormalizedString:
                    case XmlTypeCode.None:
                    case XmlTypeCode.Notation:
                    case XmlTypeCode.QName:
                    case XmlTypeCode.String:
                    case XmlTypeCode.Token:
                    case XmlTypeCode.UntypedAtomic:
                    case XmlTypeCode.Element:
                    case XmlTypeCode.AnyUri:
                    default:
                        return IntManFieldTypeEnum.ERPText;
                }

            }
            else
            {
                return IntManFieldTypeEnum.ERPText;
            }
        }

        /// <summary>
        /// Registers the record in the import under its id, overwriting any earlier one, and
        /// appends it to the cache list for that id, so a type reached along several paths keeps
        /// every instance for later label updates.
        /// </summary>
        private void AddRecordToCache(Dictionary<string, List<RecordAttributes>> recordCache, SystemImport import, RecordAttributes record)
        {
            string recordId = record.Id;
            import[recordId] = record;
            if (!recordCache.ContainsKey(recordId))
            {
                recordCache.Add(recordId, new List<RecordAttributes>());
            }
            recordCache[recordId].Add(record);
        }

        /// <summary>
        /// Receives schema read and compile validation events; because a handler is supplied,
        /// problems are reported here instead of being thrown.
        /// </summary>
        private void ValidationCallBack(object sender, ValidationEventArgs args)
        {
            if (_trace)
            {
            }
        }

        /// <summary>
        /// Each call builds and initialises a new lookup against the current system.
        /// </summary>
        private SageCRMLookup CreateLookup()
        {
            SageCRMLookup lookup = new SageCRMLookup();
            lookup.Initialise(_system);
            return lookup;
        }

        /// <summary>
        /// Releases the resources held by the retriever
        /// </summary>
        public void Dispose()
        {
        }


        /// <summary>
        /// Returns the imports from the Sage CRM system
        /// </summary>
        /// <returns>A collection of SystemImport objects</returns>
        public MetaDataDocument GetImports()
        {
            TraceWriter.WriteTrace("SDataMetaRetriever - GetImports");

            MetaDataDocument metaDataDocument = new MetaDataDocument();
            Dictionary<string, List<RecordAttributes>> recordCache = new Dictionary<string, List<RecordAttributes>>();

            // The compiled schema is shared with UpdateImport through the instance cache.
            XmlSchema crmSchema = CreateMetaDataSchema();

            // Only complex types with the "type" suffix become imports, so "company--type" gives
            // the import "company" and "company--list" is skipped. GetTypeFromName throws on any
            // unrecognised suffix, which aborts the whole call.
            foreach (XmlSchemaType type in crmSchema.SchemaTypes.Values)
            {
                XmlSchemaComplexType complexType = type as XmlSchemaComplexType;
                if (complexType != null)
                {
                    string typeName = complexType.Name;
                    SDataTypes typeInfo = GetTypeFromName(typeName);
                    typeName = GetTypeName(typeName);
                    // Compares against "any", the stripped form of TYPE_ANY, so the generic any
                    // type is never listed.
                    if (typeInfo == SDataTypes.typeType && typeName != GetTypeName(TYPE_ANY))
                    {
                        SystemImport import = GetCreateImport(metaDataDocument, typeName);
                        metaDataDocument.AddImport(import);
                    }
                }
            }


            //Iterate through the elements to gather any extra data that is provided in the schema for the imports
            foreach (XmlSchemaElement element in crmSchema.Elements.Values)
            {
                string elementName = element.Name;
                // Only elements carrying unhandled attributes are visited; an sme label renames
                // the matching import.
                if (element.UnhandledAttributes != null)
                {
                    SystemImport import = GetCreateImport(metaDataDocument, elementName);
                    foreach (XmlAttribute attribute in element.UnhandledAttributes)
                    {
                        if ((attribute.Prefix == NAMESPACE_SME) && (attribute.LocalName == ELEM_ATTRIB_LABEL))
                        {
                            import.Name = attribute.Value;
                        }
                    }
                }
            }

            return metaDataDocument;
        }

        /// <summary>
        /// Builds the full record tree only for the type whose stripped name equals importId
        /// exactly (case-sensitively), then copies labels and plural names from the schema's
        /// top-level elements onto the records.
        /// </summary>
        public void UpdateImport(MetaDataDocument metaDataDocument, bool includeAssociations, string importId)
        {
            TraceWriter.WriteTrace("SDataMetaRetriever - GenerateMetaData - includeAssociations - " + includeAssociations.ToString());

            SystemImport sageCRMImport = null;
            Dictionary<string, List<RecordAttributes>> recordCache = new Dictionary<string, List<RecordAttributes>>();

            XmlSchema crmSchema = CreateMetaDataSchema();

            foreach (XmlSchemaType type in crmSchema.SchemaTypes.Values)
            {
                XmlSchemaComplexType complexType = type as XmlSchemaComplexType;
                if (complexType != null)
                {
                    string typeName = complexType.Name;
                    SDataTypes typeInfo = GetTypeFromName(typeName);
                    typeName = GetTypeName(typeName);
                    // importId must equal the stripped type name exactly, so the caller must pass
                    // it in the schema's case.
                    if (typeInfo == SDataTypes.typeType && typeName != TYPE_ANY && typeName == importId)
                    {
                        sageCRMImport = GetCreateImport(metaDataDocument, importId);
                        // The root record has no parent, so it is marked mandatory and recurses
                        // through its child references.
                        RecordAttributes record = CreateMetaRecord(recordCache, crmSchema, sageCRMImport, null, importId, complexType.ContentTypeParticle, true);
                        AddRecordToCache(recordCache, sageCRMImport, record);
                        // Stops after the first matching type, so only one root record is built
                        // per call.
                        break;
                    }
                }
            }

            // When no type matches, the document is left unchanged.
            if (sageCRMImport != null)
            {
                //Iterate through the elements to gather any extra data that is provided in the schema for the imports
                foreach (XmlSchemaElement element in crmSchema.Elements.Values)
                {
                    string elementName = element.Name;
                    // Applies only to top-level elements named like a record in this import. The
                    // label renames the import only when it belongs to the root.
                    if (sageCRMImport.Contains(elementName))
                    {
                        RecordAttributes record = sageCRMImport[elementName];
                        if (element.UnhandledAttributes != null)
                        {
                            foreach (XmlAttribute attribute in element.UnhandledAttributes)
                            {
                                string prefix = attribute.Prefix;
                                string localName = attribute.LocalName;
                                if ((prefix == NAMESPACE_SME) && (localName == ELEM_ATTRIB_LABEL))
                                {
                                    string value = attribute.Value;
                                    if (elementName == importId)
                                        sageCRMImport.Name = value;
                                    record.Description = value;

                                    // Every record built under this id gets the value, including
                                    // instances the import entry has since replaced.
                                    if (recordCache.ContainsKey(elementName))
                                    {
                                        foreach (RecordAttributes childRecord in recordCache[elementName])
                                        {
                                            childRecord.Description = value;
                                        }
                                    }

                                }
                                else if ((prefix == NAMESPACE_SME) && (localName == "pluralName"))
                                {
                                    string value = attribute.Value;
                                    // The indexer sets or overwrites the value, so repeated
                                    // updates do not throw on duplicate keys.
                                    record.Attributes["pluralName"] = value;

                                    if (recordCache.ContainsKey(elementName))
                                    {
                                        foreach (RecordAttributes childRecord in recordCache[elementName])
                                        {
                                            childRecord.Attributes["pluralName"] = value;
                                        }
                                    }

                                }

                            }
                        }


                    }
                }
            }
        }

    }
}
