using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Implements ITransformTableAdapter to wrap behaviour for a transform produced by a connector
    /// </summary>
    internal class CustomConnectorTransformAdapter : RenamableAttributeTableAdapter, ITransformTableAdapter, ITableAdapter
    {
        private List<string> _connectorFieldAttributeCache;
        private readonly TableAdapterFactory _tableAdapterFactory;
        private readonly GetConnector _getConnector;
        private readonly IMetaDataClient _metaDataClient;
        private SystemConnectorFactory _systemConnectorFactory;

        private bool _supportsSelectableFields = true;

        private static List<string> _baseFieldAttributes = new List<string>
        {
            "hashcode",
            GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
            GlobalResources.XML_ATTR_FLD_NAME,
            GlobalResources.XML_ATTR_FLD_TYPE,
            GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY
        };

        private static List<string> _mapFieldAttributes = new List<string>
        {
            GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD,
            GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD,
            GlobalResources.TFM_SETUP_ERP_MAP_TO_DESC_FLD,
            GlobalResources.TFM_SETUP_ERP_DUP_MAP_FLD
        };

        private static List<string> _attributesNotToSetExplicitly = new List<string>
        {
            "hashcode",
            GlobalResources.XML_ATTR_FLD_NAME,
            GlobalResources.XML_ATTR_FLD_TYPE
        };

        public CustomConnectorTransformAdapter(TableAdapterFactory tableAdapterFactory, TransformDefinition transformDefinition, GetConnector getConnector, IMetaDataClient metaDataClient, SystemConnectorFactory systemConnectorFactory)
            : base(transformDefinition)
        {
            TransformTableAdapter = this;
            _tableAdapterFactory = tableAdapterFactory;
            _getConnector = getConnector;
            _metaDataClient = metaDataClient;
            _systemConnectorFactory = systemConnectorFactory;
        }

        /// <summary>
        /// Take any action required to initialise any attributes which have explicitly set values (not default values) stored
        /// against them (called when transform is loaded)
        /// </summary>
        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }

        /// <summary>
        /// Explicitly validates the attribute
        /// </summary>
        /// <param name="attribName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual bool IsValidAttribute(string attribName, object value)
        {
            // A log key counts as valid only when it converts to an int above zero. Zero, a
            // negative number, or an unconvertible or unset value makes it invalid, so
            // SetAttributesOntoField will not set it and will strip it.
            if (attribName == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
            {
                try
                {
                    int intVal = Converter.ConvertTo<int>(value);
                    return intVal > 0 ? true : false;
                }
                catch (Exception) //Occurs if the value is not set
                {
                    return false;
                }
            }
            else
            {
                // Every other attribute is valid purely by name: it must be in the default list,
                // and its value is ignored.
                return GetDefaultAttributes().Contains(attribName);
            }
        }

        /// <summary>
        /// Gets default attributes for any field in a tranform created by a connector
        /// </summary>
        /// <returns>A list of default attributes defined for the fields of a connector based transform</returns>
        public List<string> GetDefaultAttributes()
        {
            // The cache is built once per adapter instance. Failures in finding the system,
            // connector or version leave only the base attributes cached, and they are never
            // retried for this instance.
            if (_connectorFieldAttributeCache == null)
            {
                //Utilise base class default field attributes
                _connectorFieldAttributeCache = new List<string>(_baseFieldAttributes);

                //Get hold of the connector used to generate the transform
                string systemId = TransformDefinition.Options.GetProperty<string>(GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_SYSID_OPT);
                string systemAssembly = GetAssemblyFromSystemId(systemId);
                if (string.IsNullOrEmpty(systemAssembly))
                {
                    return _connectorFieldAttributeCache; //Return default attributes
                }

                Connector connector = _getConnector(systemAssembly);
                if (connector == null)
                {
                    return _connectorFieldAttributeCache; //Return default attributes
                }


                try
                {
                    //Get hold of the connector version being used to generate the transform
                    ConnectorVersion connectorVersion = connector.SupportsVersioning
                        ? connector.FindVersion(new ConnectorAssemblyName(systemAssembly, false).Version) //Versioning connectors
                        : connector.DefaultVersion;

                    if (connectorVersion == null)
                    {
                        return _connectorFieldAttributeCache; //Return default attributes
                    }

                    //Add default field attributes in connector version to cache
                    _connectorFieldAttributeCache.AddRange(connectorVersion.ConnectorFieldAttributes.Except(_connectorFieldAttributeCache));
                }
                catch (Exception)
                {
                    // Ignore the exception and fall back to the default attributes
                }

            }

            // Runs on every call, cached or not, so the base attributes stay present even if
            // something removed them from the shared cache list. Except() skips any that are
            // already there, so repeated calls add no duplicates.
            _connectorFieldAttributeCache.AddRange(_baseFieldAttributes.Except(_connectorFieldAttributeCache));

            return _connectorFieldAttributeCache;
        }

        /// <summary>
        /// Gets field attributes relevant for field map display for any field in a transform created by a connector
        /// </summary>
        /// <returns></returns>
        public virtual List<string> GetFieldMapFields()
        {
            // Adds the map-only columns (import flag, map-to id and description, duplicate-map
            // flag) to the defaults, with no duplicates.
            return GetDefaultAttributes().Union(_mapFieldAttributes).Distinct().ToList();
        }

        /// <summary>
        /// Obtain assembly for connector required to obtain default attributes using system id
        /// </summary>
        /// <param name="systemId">Identifier for connector system</param>
        /// <returns></returns>
        private string GetAssemblyFromSystemId(string systemId)
        {
            try
            {
                // Any failure, including an unknown system id or a null result, becomes null,
                // which the caller treats as "use the defaults".
                return _systemConnectorFactory.GetSystemConnector(systemId).Assembly;
            }
            catch(Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Casts a value to the correct type for the value inside the field attribute
        /// </summary>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            return null;
        }

        /// <summary>
        /// Gets the value of the field attribute given the field definition
        /// </summary>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <param name="fld"></param>
        /// <returns></returns>
        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            object retValue = null;
            TransformRecordDefinition fldRecDef = fld.RecordDefinition;

            // Fields whose record already exists in this transform return their stored log key.
            // Records that do not exist yet always get a log key of 0.
            if (TransformDefinition.HasRecordByHash(fldRecDef.HashCode))
            {
                if (field == GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD)
                {
                    retValue = fld.Name;
                    return retValue;
                }
                else if (field == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
                {
                    int logkey;
                    // A missing or non-numeric log key parses to 0, because TryParse leaves the
                    // out value at zero when it fails.
                    int.TryParse(fld.AttributeByName(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY), out logkey);
                    return logkey;
                }
                else if (field == GlobalResources.XML_ATTR_FLD_NAME)
                {
                    retValue = fld.Name;
                    return retValue;
                }
                else
                {
                    retValue = value;
                    return retValue;
                }
            }
            else if (field == GlobalResources.XML_ATTR_IMPORT_FLD_NAME)
            {
                retValue = fld.Name;
                return retValue;
            }
            else if (field == GlobalResources.XML_GENERIC_TYPE_ATTR)
            {
                retValue = fld.Type;
                return retValue;
            }
            else if (field == GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD)
            {
                retValue = fld.Name;
                return retValue; //We always return Id for non existent transform fields 
            }
            else if (field == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
            {
                return 0;
            }
            else if (field == GlobalResources.XML_ATTR_FLD_NAME)
            {
                retValue = fld.Name;
                return retValue;
            }
            else
            {
                retValue = value;
                return retValue;
            }
        }

        /// <summary>
        /// Translates value of an attribute
        /// </summary>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        /// <param name="record"></param>
        /// <returns></returns>
        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            if (attributeName == GlobalResources.XML_ATTR_FLD_NAME)
            {
                // The target field name comes from the map-to id column rather than from the
                // field-name value that is passed in.
                return record[GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD].ToString();
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Indicates whether field maps allow for record selection and grouping
        /// </summary>
        /// <param name="recordId"></param>
        /// <returns></returns>
        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            return true;
        }

        /// <summary>
        /// Gets parent record field list
        /// </summary>
        /// <param name="transformDefintion"></param>
        /// <param name="recordId"></param>
        /// <returns></returns>
        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            return transformDefintion.ParentTransform.RecordDefById(recordId).GetEnumerator();
        }

        /// <summary>
        /// Gets field attributes deemed as defining uniqueness for a field
        /// </summary>
        /// <returns></returns>
        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            // Input fields are told apart only by their import field name.
            return new List<string>(new[] { GlobalResources.XML_ATTR_IMPORT_FLD_NAME });
        }

        /// <summary>
        /// Multi to multi transforms not supported
        /// </summary>
        /// <param name="inputRecordId"></param>
        /// <returns></returns>
        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            return base.TranslateInputRecordIdToOutputs(inputRecordId);
        }

        /// <summary>
        /// Indicates whether a field can be renamed
        /// All connector-based transforms support field renaming
        /// </summary>
        /// <returns></returns>
        bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
        {
            return true;
        }

        /// <summary>
        /// Indicates whether a field can be selected
        /// </summary>
        /// <returns></returns>
        bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
        {
            return _supportsSelectableFields;
        }

        /// <summary>
        /// Indicates whether a record can be renamed
        /// </summary>
        /// <returns></returns>
        bool ITransformTableAdapter.SupportsRenamableRecords()
        {
            return true;
        }

        /// <summary>
        /// Indicates whether a record should automatically appear in a transform when its parent is created
        /// </summary>
        /// <returns></returns>
        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            return true;
        }

        /// <summary>
        /// Indicates whether a field can be sorted
        /// </summary>
        bool ITransformTableAdapter.IsSortable => false;

        /// <summary>
        /// Indicates how fields can be sorted
        /// </summary>
        public TransformRecordFieldSort FieldSort => throw new NotSupportedException();

        /// <summary>
        /// Change the field name attribute of any fields in the transform (well, of the record passed in)
        /// </summary>
        /// <param name="revision"></param>
        /// <param name="revisionPropagateList"></param>
        void ITransformTableAdapter.RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.RenameField(revision, revisionPropagateList);
        }

        /// <summary>
        /// Change field map for fields associated with a record where its fieldmap has changed
        /// </summary>
        /// <param name="revision"></param>
        /// <param name="revisionPass"></param>
        internal void ChangeFieldMap(RecordRevision revision, RevisionPass revisionPass)
        {
            TranslateInputRecordIdToOutputs(revision.RecordId).ForEach(recordId =>
            {
                TransformRecordDefinition transformRecDef = TransformDefinition.RecordDefById(recordId);

                if (revisionPass == RevisionPass.FirstPass)
                {
                    // One revision can span several output records, and the field may be missing
                    // from some of them.
                    if (transformRecDef.FieldByHash(revision.FieldHash) != null) //Need to check because of multi record transform
                    {
                        transformRecDef.DeleteFieldByHashCode(revision.FieldHash);
                    }
                }
                else //We only insert attributes in the next pass
                {
                    // The delete happens in the Before pass and the re-create in the later pass,
                    // so the old hash is gone before the new hash is added to the same record.
                    TransformRecordField transformFld = transformRecDef.CreateField(revision.NewFieldName, revision.NewFieldHash);
                    transformFld.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, revision.FieldName);
                    transformFld.Type = revision.FieldType;

                    SetAttributesOntoField(transformFld, revision.Attributes);
                }
            });
        }

        /// <summary>
        /// Changes the field display title
        /// </summary>
        /// <param name="revision"></param>
        internal void SetFieldAttributes(RecordRevision revision)
        {
            TranslateInputRecordIdToOutputs(revision.RecordId).ForEach(recordId =>
            {
                TransformRecordField transformFld = TransformDefinition.RecordDefById(recordId).FieldByHash(revision.FieldHash);
                if (transformFld == null) //Need to check because of multi record transform
                {
                    return;
                }

                SetAttributesOntoField(transformFld, revision.Attributes);
            });
        }

        /// <summary>
        /// Add a field to a record identified by the passed recordId - be it a parent record, child, or child/parent combo - if the change revision is for a record that
        /// is not part of a transform, this function should return null
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="revision"></param>
        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
        {
            // Attributes stored by the metadata service are merged into the revision first. Then
            // SetAttributesOntoField filters the combined set, so only valid attributes reach the
            // field.
            TransformRecordField fld = base.AddField(recordId, revision);
            MergeFieldAttributesFromMeta(fld, revision);
            SetAttributesOntoField(fld, revision.Attributes);

            return fld;
        }

        /// <summary>
        /// Adds a record to the transform beneath the given parent record
        /// </summary>
        /// <param name="parentTfmRecDef"></param>
        /// <param name="newRecordId"></param>
        /// <returns></returns>
        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            TransformRecordDefinition recordDef = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);
            // The import-id attribute records the parent record id. GenerateRevisionList later
            // uses it to find the source record and to build the RecordId for each revision.
            recordDef.Attributes.SetAttribute(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, parentTfmRecDef.RecordId);
            return recordDef;
        }

        /// <summary>
        /// Rename the id of a record
        /// </summary>
        /// <param name="revision"></param>
        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
        }

        /// <summary>
        /// Change the parent id of a record
        /// </summary>
        /// <param name="revision"></param>
        /// <param name="revisionPropagateList"></param>
        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeRecordParentId(revision, revisionPropagateList);
        }

        /// <summary>
        /// Delete a field from any records where they are involved
        /// </summary>
        /// <param name="revision"></param>
        /// <param name="revisionPropagateList"></param>
        void ITransformTableAdapter.DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.DeleteField(revision, revisionPropagateList);
        }

        /// <summary>
        /// Do whatever is relevant to a record being deleted
        /// </summary>
        /// <param name="revision"></param>
        /// <param name="revisionPropagateList"></param>
        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }

        /// <summary>
        /// Change type of field defined by its record and field hash identifier (note that the New Hash is the same as the hash)
        /// </summary>
        /// <param name="revision"></param>
        /// <param name="revisionPropagateList"></param>
        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeFieldType(revision, revisionPropagateList);
        }

        /// <summary>
        /// Change a hash code of a field
        /// There's actually no way we can get here because this change hash works off imported values and not mapped fields
        /// </summary>
        /// <param name="revision"></param>
        /// <param name="revisionPropagateList"></param>
        void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeFieldHash(revision, revisionPropagateList);
            TranslateInputRecordIdToOutputs(revision.RecordId).ForEach(recId => {

                TransformRecordField transformFld = TransformDefinition.RecordDefById(recId).FieldByHash(revision.NewFieldHash);
                if (transformFld != null)
                {
                    SetAttributesOntoField(transformFld, revision.Attributes);
                }
            });

            // Clearing happens after the attributes have been applied, so an undo or redo does not
            // apply them a second time.
            if (revision.Attributes != null)
                revision.Attributes.Clear(); //Prevents these attributes being copied and undone on a redo!
        }

        /// <summary>
        /// Change a hash code of a record
        /// </summary>
        /// <param name="revision"></param>
        /// <param name="revisionPropagateList"></param>
        void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }

        /// <summary>
        /// Indicates io controller types supported by an adapter
        /// </summary>
        IOControllerType[] ITransformTableAdapter.SupportedIOControllers => throw new NotSupportedException();

        /// <summary>
        /// Generates revisions to a transform based on an input field map
        /// </summary>
        /// <param name="transformDefinition"></param>
        /// <param name="fieldMap"></param>
        /// <param name="recordDefinition"></param>
        /// <returns></returns>
        public RevisionList GenerateRevisionList(TransformDefinition transformDefinition, DataTable fieldMap, TransformRecordDefinition recordDefinition)
        {
            RevisionList revisions = new RevisionList();

            TransformRecordDefinition parentTfmRecDef = transformDefinition.ParentTransform.RecordDefById(recordDefinition.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR));
            string recordId = recordDefinition.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);
            ITransformTableAdapter transformTableAdapter = new CustomConnectorTransformAdapter(_tableAdapterFactory, transformDefinition, _getConnector, _metaDataClient, _systemConnectorFactory);

            // A new adapter is built for the passed transformDefinition, so its attribute cache
            // follows that transform's connector, not this instance's. This matters because the
            // entries removed below are taken out of the list that adapter caches.
            List<string> defaultAttributes = transformTableAdapter.GetDefaultAttributes();
            // Name and type are taken out so the per-row attribute dictionary never carries them.
            // A change to either arrives through its own revision type, not as an attribute copy.
            defaultAttributes.Remove(GlobalResources.XML_ATTR_FLD_NAME); //We handle renaming of Fld name in ChangeFieldMapRevision
            defaultAttributes.Remove(GlobalResources.XML_ATTR_FLD_TYPE);  //This is handled in ChangeTypeRevision

            foreach (DataRow dr in fieldMap.Rows)
            {
                bool import = Convert.ToBoolean(dr[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD]);
                // The map-to id column of the row supplies the target name. Only the original name
                // column is kept in origMapFldName, for use as the old name in a ChangeFieldMap
                // revision.
                string mapFldName = (string)transformTableAdapter.TranslateAttributeValue(GlobalResources.XML_ATTR_FLD_NAME, dr[GlobalResources.XML_ATTR_FLD_NAME].ToString(), dr);
                string origMapFldName = dr[GlobalResources.XML_ATTR_FLD_NAME].ToString();
                string hashCode = (string)dr["hashcode"];
                string importFldName = (string)dr[GlobalResources.XML_ATTR_IMPORT_FLD_NAME];

                TransformRecordField transformFld = recordDefinition.FieldByHash(hashCode);

                Func<string, string> extractorFtor = (attribName) => { return attribName; };
                Func<string, object> valueFtor = (attribName) => { return dr[attribName]; };
                // Each default attribute is read from the row by its own column name, so the field
                // map must have a column for every default attribute. DataTable indexing throws on
                // a missing column.
                Dictionary<string, object> attributes = defaultAttributes.ToDictionary(extractorFtor, valueFtor);

                if (import) //Row is a field we want to import
                {
                    bool fldExists = transformFld != null;
                    IntManFieldTypeEnum fieldType = (IntManFieldTypeEnum)ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), dr[GlobalResources.XML_GENERIC_TYPE_ATTR] as string);
                    TransformRecordField sourceFld = parentTfmRecDef.FieldByName(importFldName);

                    // A new field is added only when neither its hash nor its target name exists.
                    // A name that is already taken drops through to the map-change branch instead,
                    // so no duplicate name is created.
                    if (!fldExists && !recordDefinition.HasField(mapFldName))
                    {
                        //Add Field
                        RecordRevision revision = new RecordRevision(mapFldName, string.Empty, RevisionType.NewField)
                        {
                            RecordId = recordId,
                            FieldType = fieldType,
                            FieldHash = hashCode
                        };

                        revision.Attributes.Add(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, importFldName);
                        revision.Attributes.Add(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY, dr[GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY]);
                        CopyAttributesOntoRevision(revision, attributes);

                        revisions.Add(revision);
                    }
                    else
                    {
                        if (recordDefinition.HasField(mapFldName))
                        {
                            // This fires when no field is yet mapped from this import name, or
                            // when the hash-matched field has a different name. If transformFld is
                            // null, the right-hand check treats the names as different.
                            if (recordDefinition.FieldsByAttributeValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, importFldName).Count == 0 ||
                                mapFldName != transformFld?.Name)
                            {
                                RecordRevision revision = new RecordRevision(origMapFldName, mapFldName, RevisionType.ChangeFieldMap)
                                {
                                    RecordId = recordId,
                                    FieldHash = recordDefinition.FieldByName(mapFldName).HashCode,
                                    NewFieldHash = hashCode
                                };

                                revision.Attributes.Add(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY, dr[GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY]);
                                CopyAttributesOntoRevision(revision, attributes);

                                revisions.Add(revision);

                                // Renaming a row onto a name that an earlier row asked to delete
                                // would otherwise run both revisions. Only the first matching
                                // delete is removed.
                                RecordRevision previousRevision = revisions.FirstOrDefault(rev => { return rev.NewFieldName == mapFldName && 
                                                                                                      rev.RevisionType == RevisionType.DeleteField; });
                                if (previousRevision != null) //In-case the default pattern and typed field name map collide and create a delete revision with our full transform map
                                {
                                    revisions.Remove(previousRevision);
                                }

                                // sourceFld is looked up by import name in the parent record and
                                // is not null-checked, so a missing import field throws here.
                                if (sourceFld.Type != fieldType)
                                {
                                    revisions.Add(new RecordRevision(importFldName, string.Empty, RevisionType.ChangeFldType)
                                    {
                                        RecordId = recordId,
                                        FieldType = fieldType,
                                        FieldHash = hashCode
                                    });
                                    // A type change takes precedence: the map change is already
                                    // queued, and no attribute revision is added for this row.
                                    continue; //No other changes apply (type overrides other revisions - for instance field map change)
                                }

                                //Move onto next row - there are no further changes
                                continue;
                            }
                        }

                        // An attribute revision is only queued when the stored field really
                        // differs, so rows the user did not touch produce no revisions.
                        if (transformFld != null && FieldAttributesDifferent(transformFld, attributes)) //Only copies if different to default
                        {
                            RecordRevision revision = new RecordRevision(RevisionType.ChangeFieldAttributes)
                            {
                                RecordId = recordId,
                                FieldHash = hashCode,
                            };
                            CopyAttributesOntoRevision(revision, attributes);

                            revisions.Add(revision);
                        }
                    }
                }
                else if (recordDefinition.HasField(mapFldName)) //Exists in both lists but not marked for import
                {
                    // A delete is skipped when a map-change revision already targets this field's
                    // hash, so a field that is being re-pointed is not also removed.
                    if (!revisions.Any(rev => { return rev.RevisionType == RevisionType.ChangeFieldMap && 
                                                       rev.FieldHash == recordDefinition.FieldByName(mapFldName).HashCode; }))
                    {
                        // The old and new names are swapped compared with the add revision. The
                        // message shows the field name so the user can confirm the delete.
                        revisions.Add(new RecordRevision(importFldName, mapFldName, RevisionType.DeleteField)
                        {
                            RecordId = recordId,
                            Message = string.Format(JobDefinitionRsrc.TFM_DEF_DELETE_FLD_CONFIRM, mapFldName)
                        });
                    }
                }
            }
            return revisions;
        }

        /// <summary>
        /// A callback invoked inside TransformDefinition.ProcreateAnyChildRecords
        /// </summary>
        /// <param name="transformDefinition"></param>
        /// <param name="fieldMap"></param>
        /// <param name="recordDefinition"></param>
        /// <param name="newRecordRevision"></param>
        /// <param name="revisions"></param>
        public void PropagateRevisionsCallBack(TransformDefinition transformDefinition, DataTable fieldMap, TransformRecordDefinition recordDefinition, RecordRevision newRecordRevision, RevisionList revisions)
        {
            // Validation comes before any change is accepted or propagated, so duplicate target
            // names stop the whole propagation.
            ValidateFieldNames(fieldMap); //Throws exception if there are duplicate field names after mapping
            TableTransformAdapter.SetExtdPropertiesToRecordDefinition(recordDefinition, fieldMap);

            //No changes - fieldmap will set notify the transform definition - no need to accept changes because adapter attributes are not part of owner attributes
            fieldMap.AcceptChanges();

            try
            {
                // Field selection is switched off while the revisions propagate, and the finally
                // block always restores it, even if propagation throws.
                _supportsSelectableFields = false;

                RevisionPropagator revisionPropagator = new RevisionPropagator(_tableAdapterFactory, transformDefinition);
                revisionPropagator.PropagateRevision(revisions, true, this);
            }
            finally //Even if this fails, we don't want to leave it as is.
            {
                _supportsSelectableFields = true;
            }
        }

        /// <summary>
        /// Validates that where a field is to be imported, all unique field names are given
        /// </summary>
        /// <param name="table"></param>
        internal void ValidateFieldNames(DataTable table)
        {
            // Deleted rows and rows not marked for import are ignored. Names are compared exactly,
            // so two names that differ only in case are not counted as duplicates.
            String[] duplicates = (from row in table.Rows.Cast<DataRow>()
                                    where row.RowState != DataRowState.Deleted && Convert.ToBoolean(row[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD])
                                    select (string)row[GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD] into x
                                    group x by x
                                       into grps
                                    where grps.Count() > 1
                                       select grps.Key).ToArray();

            if (duplicates.Length > 0)
            {
                // All duplicate names are listed, joined by the current culture's list separator.
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.RECORD_DEF_DUP_FLD_NAME, String.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator, duplicates)));
            }
        }

        /// <summary>
        /// Copy over only attributes not already defined against the revision
        /// </summary>
        /// <param name="revision"></param>
        /// <param name="attributesToSet"></param>
        private void CopyAttributesOntoRevision(RecordRevision revision, Dictionary<string, object> attributesToSet)
        {
            foreach (string attribName in attributesToSet.Keys)
            {
                // Attributes already on the revision win, for example the import name and log key
                // added just before. Hash, name and type are never copied.
                if (!_attributesNotToSetExplicitly.Contains(attribName) && !revision.Attributes.ContainsKey(attribName))
                {
                    revision.Attributes.Add(attribName, attributesToSet[attribName]);
                }
            }
        }

        /// <summary>
        /// Selectively set attributes onto field - this avoid setting attribute values which are not explicitly set
        /// </summary>
        /// <param name="fldDef"></param>
        /// <param name="attributesToSet"></param>
        private void SetAttributesOntoField(TransformRecordField fldDef, Dictionary<string, object> attributesToSet)
        {
            // First pass: set each valid attribute. Second pass: delete any attribute now on the
            // field that is not valid, such as a log key of zero or a name not in the defaults.
            attributesToSet.Select(keyVal => keyVal.Key)
                           .Where(attribName => IsValidAttribute(attribName, attributesToSet[attribName]))
                           .Except(_attributesNotToSetExplicitly)
                           .ToList()
                           .ForEach(attribName =>
                           {
                               fldDef.SetAttribute(attribName, attributesToSet[attribName]);
                           });

            fldDef.Attributes.Where(attribName => !IsValidAttribute(attribName, fldDef.AttributeByName(attribName)))
                             .Except(_attributesNotToSetExplicitly)
                             .ToList()
                             .ForEach(attribName =>
                             {
                                 fldDef.DeleteAttribute(attribName);
                             });
        }

        /// <summary>
        /// Find out whether the fldDef is different from the fields that are intantiated as default revisions
        /// </summary>
        /// <param name="fldDef"></param>
        /// <param name="attributesToSet"></param>
        private bool FieldAttributesDifferent(TransformRecordField fldDef, Dictionary<string, object> attributesToSet)
        {
            //Any extra attributes or any different except those being ignored mean true
            bool retVal = attributesToSet.Where(kp => IsValidAttribute(kp.Key, attributesToSet[kp.Key]) &&
                                                      !_attributesNotToSetExplicitly.Any(excludeAttrib => excludeAttrib == kp.Key))
                                         .Any(kp => !fldDef.HasAttribute(kp.Key) || fldDef.AttributeByName(kp.Key) != attributesToSet[kp.Key]?.ToString());

            if (retVal)
            {
                return retVal;
            }

            // The field is also treated as different when it holds an attribute that is missing
            // from the row or invalid there, because saving would remove it.
            return fldDef.Attributes.Except(_attributesNotToSetExplicitly)
                                    .Any(attribName => !attributesToSet.ContainsKey(attribName) || !IsValidAttribute(attribName, attributesToSet[attribName]));

        }

        /// <summary>
        /// Merge connector's attributes from meta data service stored during Setup
        /// </summary>
        /// <param name="fldDef"></param>
        /// <param name="revision"></param>
        private void MergeFieldAttributesFromMeta(TransformRecordField fldDef, RecordRevision revision)
        {
            string importType = TransformDefinition.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            string recordId = fldDef.RecordDefinition.RecordId;
            string fieldName = fldDef.Name;

            // This blocks on the asynchronous metadata call, and takes the first stored record
            // whose id matches the field's record.
            RecordAttributes recordAttr = AsyncHelpers.RunSync(async () => await _metaDataClient.SetImport(this.TransformDefinition.JobDefinition.JobId, this.TransformDefinition.HashCode, importType))
                                                       .Where(i => i.Id == recordId)
                                                       .FirstOrDefault();

            FieldAttributes fieldAttr = recordAttr?.Fields?.FirstOrDefault(i => i.Id == fieldName);

            if (fieldAttr == null)
                return;

            // Stored metadata values overwrite values of the same key already on the revision. The
            // caller then filters them through IsValidAttribute.
            foreach (var item in fieldAttr.Attributes)
            {
                if (revision.Attributes.ContainsKey(item.Key))
                {
                    revision.Attributes[item.Key] = item.Value;
                }
                else
                {
                    revision.Attributes.Add(item.Key, item.Value);
                }
            }
        }
    }
}
