using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.TransactionProvider;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition {
    /// <summary>
    /// Support CSV-read transforms.
    /// </summary>
    internal class CSVReadTransformAdapter : ReaderTransformAdapter, ITransformTableAdapter, IReadInitiator {
        public const string DATA_FIELD_NAME = "datafield";
        private int CONTROLLER_FIELD_POS_START;

        protected const int MAX_FILE_PARSE = 5;

        protected List<string[]> _loadedData;
        private readonly TableAdapterFactory _tableAdapterFactory;
        protected readonly IInputTransactionProvider _transactionProvider;

        public CSVReadTransformAdapter(TransformDefinition transformDefinition, TableAdapterFactory tableAdapterFactory,
            IInputTransactionProvider transactionProvider, LoadIOControllerAdapter loadControllerAdapter)
            : base(transformDefinition, loadControllerAdapter)
        {
            _tableAdapterFactory = tableAdapterFactory;
            _transactionProvider = transactionProvider;
            // Controller fields are numbered after this, well clear of the file's column positions.
            CONTROLLER_FIELD_POS_START = 1000;
            SupportedIOControllers = new[] { IOControllerType.eFileController, IOControllerType.eHttpController, IOControllerType.eEmailController, IOControllerType.eTransactionController };
            IsSortable = true;
            FieldSort = new TransformRecordFieldSort(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, IntManFieldTypeEnum.eLongInt);
        }

        public void InitialiseField(TransformRecordField fld, bool initialisingTransform) {

        }

        public bool IsValidAttribute(string attribName, object value) {
            if (attribName == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID) {
                int result;
                // Value will either be -1, or an int value as a string.
                return int.TryParse(value.ToString(), out result) && result != 0;
            } else if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD) {
                // The import flag is never reported as a valid attribute value.
                return false;
            } else if (attribName == GlobalResources.XML_ATTR_IMPORT_FLD_NAME || attribName == GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE || attribName == DATA_FIELD_NAME || attribName == GlobalResources.XML_ATTR_CSV_READ_TRAN_POS) {
                return !string.IsNullOrEmpty(Convert.ToString(value));
            } else {
                return true;
            }
        }

        public List<string> GetDefaultAttributes() {
            return new List<string>() { "hashcode", DATA_FIELD_NAME, GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE, GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID };
        }

        public List<string> GetFieldMapFields() {
            List<string> result = ((ITransformTableAdapter)this).GetDefaultAttributes();
            result.Add(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE);
            result.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);
            result.Add(GlobalResources.XML_ATTR_IMPORT_FLD_NAME);
            return result;
        }

        /// <summary>
        /// Do nothing, no additional adjustment of types needed.
        /// </summary>
        public object CastAttributeToType(string field, object value) {
            return null;
        }

        public object GetFieldAttributeValue(string field, object value, TransformRecordField fld) {
            if (field == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID) {
                int result;
                // Value will either be -1, or an int value as an object.
                if (value != null && int.TryParse(value.ToString(), out result)) {
                    return result;
                } else {
                    return 0;
                }
            }
            return value;
        }

        public object TranslateAttributeValue(string attributeName, object value, DataRow record) {
            return value;
        }

        public override List<string> TranslateInputRecordIdToOutputs(string inputRecordId) {
            return new List<string>() { inputRecordId };
        }

        public bool RequiresParentRecordFieldList(string recordId) {
            return true;
        }

        public bool SupportsSelectableFields(string recordId) {
            return true;
        }

        public bool SupportsRenamableFields(string recordId) {
            return false;
        }

        public bool SupportsRenamableRecords() {
            return false;
        }

        /// <summary>
        /// Build a list of fields based on the file contents. Number of fields will match file contents.
        /// </summary>
        /// <returns>Enumeration of field names.</returns>
        public System.Collections.Generic.IEnumerator<TransformRecordField> GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId) {
            ExceptionExtensions.Check<ArgumentException>(transformDefintion.HasRecord(recordId), JobDefinitionRsrc.CSV_READ_ADAPTER_PAR_LST_INVALID_RECORD, recordId);

            TransformRecordDefinition parentRecordDefinition = new TransformRecordDefinition(transformDefintion.JobDefinition.XmlHelper, transformDefintion);
            TransformRecordDefinition transformRecordDefinition = transformDefintion.RecordDefById(recordId);

            bool mappingByFieldHeading = IsMappingByHeading;
            bool hasDataAttributeFields = HasDataAttribute(transformRecordDefinition);
            string onChangeValue = transformRecordDefinition.FieldById(this.OnChangeFieldPosition).AttributeByName(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE);


            // Flat datasets and position mapping use whole-file columns. Heading-mapped
            // hierarchical data uses the headings that match the record's key value.
            List<string> fieldNames = (!mappingByFieldHeading || IsFlatDataset) ? FieldNames() : FieldNames(onChangeValue);
            bool canLoadFile = CanLoadFile();

            // When the file cannot be read (no delimiter, or an invalid controller), the stored
            // record length is used instead, and every field falls through to the position match
            // below.
            int recordLength = canLoadFile ? fieldNames.Count : Convert.ToInt32(transformRecordDefinition.Attributes.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_RECLEN));
            
            // Each existing field may be matched at most once. Without this, two columns with the
            // same DataField or position would both bind to one field.
            HashSet<string> consumedFieldHashes = new HashSet<string>();
            for (int fldIdx = 0; fldIdx < recordLength; fldIdx++) {
                string attributeFldNamePos = Convert.ToString(fldIdx + 1);
                TransformRecordField matchField = null;
                if (hasDataAttributeFields && canLoadFile) {
                    // match the field by data-field attribute
                    List<TransformRecordField> matchingDataFieldValues = transformRecordDefinition.FieldsByAttributeValue(DATA_FIELD_NAME, fieldNames[fldIdx]);
                    matchField = matchingDataFieldValues.FirstOrDefault(f => !consumedFieldHashes.Contains(f.HashCode));
                    // The name still exists but every field bearing it is already taken, so it
                    // falls back to the field at this column position.
                    if (matchField == null && matchingDataFieldValues.Count > 0) { // I.e., we did not have a free un-consumed match, but we did have a match that might need updating with new positional details.
                        matchField = transformRecordDefinition.FieldsByAttributeValue(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, attributeFldNamePos).FirstOrDefault(f => !consumedFieldHashes.Contains(f.HashCode));
                    }
                } else if (fieldNames.Count > fldIdx && ControllerFields.Contains(fieldNames[fldIdx])) {
                    // match controller fields
                    matchField = transformRecordDefinition.FieldsByAttributeValue(GlobalResources.XML_ATTR_FLD_NAME, fieldNames[fldIdx]).FirstOrDefault(f => !consumedFieldHashes.Contains(f.HashCode));

                } else {
                    // match fields by field number
                    matchField = transformRecordDefinition.FieldsByAttributeValue(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, attributeFldNamePos).FirstOrDefault(f => !consumedFieldHashes.Contains(f.HashCode));
                }

                string matchFldName = string.Empty;
                if (matchField != null) {
                    consumedFieldHashes.Add(matchField.HashCode);
                    matchFldName = fieldNames.Count > fldIdx ? fieldNames[fldIdx] : matchField.Name;
                    string matchFieldFldNameAttribute = matchField.AttributeByName(DATA_FIELD_NAME);
                    // A stored DataField that differs from the current heading wins. This keeps
                    // user renames tied to their original column name.
                    bool shouldUseFldInfo = !string.IsNullOrEmpty(matchFieldFldNameAttribute) && matchFieldFldNameAttribute != matchFldName;
                    string newFldName = shouldUseFldInfo ? matchFieldFldNameAttribute : matchFldName;
                    TransformRecordField tfmFld = parentRecordDefinition.CreateField(parentRecordDefinition.GenerateUniqueFieldName(newFldName));
                    tfmFld.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, attributeFldNamePos);
                    tfmFld.SetAttribute(DATA_FIELD_NAME, shouldUseFldInfo ? matchFieldFldNameAttribute : matchFldName);
                    tfmFld.Type = matchField.Type;
                    // On the first run, stamping DataField onto the matched existing field gives
                    // later runs a name to match by.
                    if (!hasDataAttributeFields) {
                        // if we do not yet have a DataField attribute, then set one.
                        matchField.SetAttribute(DATA_FIELD_NAME, matchFldName);
                    }

                } else {
                    if (mappingByFieldHeading && fieldNames.Count > fldIdx) {
                        matchFldName = fieldNames[fldIdx];
                    } else {
                        matchFldName = JobDefinitionRsrc.CSV_READ_ADAPTER_FIELD_NAME_PFX + attributeFldNamePos;
                    }

                    TransformRecordField tfmFld = parentRecordDefinition.CreateField(parentRecordDefinition.GenerateUniqueFieldName(matchFldName));
                    tfmFld.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, attributeFldNamePos);
                    tfmFld.SetAttribute(DATA_FIELD_NAME, matchFldName);
                    // Unmatched columns default to string type. Matched ones keep the type of the
                    // existing field.
                    tfmFld.Type = IntManFieldTypeEnum.eString;
                }

            }

            #region - now add the parents fields
            if (transformDefintion.ParentTransform != null) {
                // Should we prefix the field name with the parent transform ID? This is to avoid field name clashes.
                string fieldNamePrefix = WillParentCauseFieldNameClash(fieldNames) ? transformDefintion.ParentTransform?.TransformId + "_" : string.Empty;
                foreach (TransformRecordField parentField in ParentFields) {
                    // Reusing the parent field's hash code keeps the link to the parent field.
                    // RecordDifferenceList relies on this, through the import field name, to treat
                    // the field as file-mapped.
                    TransformRecordField tfmFld = parentRecordDefinition.CreateField(parentRecordDefinition.GenerateUniqueFieldName(fieldNamePrefix + parentField.Name), parentField.HashCode);
                    tfmFld.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, parentField.Name);
                    tfmFld.Type = IntManFieldTypeEnum.eString;
                }
            }
            #endregion

            return parentRecordDefinition;
        }

        public List<string> InputFieldKeyAttributes() {
            if (MappingStyle == MappingStylesType.eByPosition) {
                return new List<string>() { GlobalResources.XML_ATTR_CSV_READ_TRAN_POS };
            } else {
                return new List<string>() { DATA_FIELD_NAME };
            }
        }

        public IOControllerType[] SupportedIOControllers { get; }

        public bool IsSortable { get; }

        public TransformRecordFieldSort FieldSort { get; }

        public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles {
            get {
                return new List<eInputReaderHeirarchyType>() { eInputReaderHeirarchyType.eInputReaderHeirarchyFlat, eInputReaderHeirarchyType.eInputReaderHeirarchyOrdered, eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit };
            }
        }

        public virtual List<string> FieldNames() {
            List<string> fieldHeadings = new List<string>();
            if (CanLoadFile()) {
                LoadFile();

                string[] headersFld = null;
                int headingsMaxSize = 0;
                if (UseFieldHeaders(string.Empty)) {
                    // HeaderRows is 1-based, so the last header row is the one used. For example,
                    // with 3 header rows, _loadedData[2] supplies the headings.
                    headersFld = _loadedData[HeaderRows - 1];
                    headingsMaxSize = headersFld.GetUpperBound(0) + 1;
                }

                // The field count comes from the widest sampled line, headers included. Columns
                // beyond the header row's width get position names. For example, 4 headings and a
                // 6-column data line give "heading1..4" plus prefix+"5" and prefix+"6".
                int fldLen = MaxFieldSize(_loadedData);
                for (int fldIdx = 1; fldIdx <= fldLen; fldIdx++) {
                    string heading = string.Empty;

                    if (UseFieldHeaders(string.Empty) && fldIdx <= headingsMaxSize) {
                        heading = headersFld[fldIdx - 1];
                    } else {
                        heading = JobDefinitionRsrc.CSV_READ_ADAPTER_FIELD_NAME_PFX + fldIdx.ToString();
                    }

                    // A heading that is empty or only whitespace falls back to its position name,
                    // so no field is ever created with a blank name.
                    if (string.IsNullOrEmpty(heading.Trim())) {
                        heading = JobDefinitionRsrc.CSV_READ_ADAPTER_FIELD_NAME_PFX + fldIdx.ToString();
                    }

                    fieldHeadings.Add(heading);
                }

                // Controller fields always follow the file columns. Their positions are assigned
                // separately, starting from CONTROLLER_FIELD_POS_START.
                fieldHeadings.AddRange(ControllerFields);
            }


            return fieldHeadings;
        }

        protected virtual List<string> FieldNames(string onChangeFieldValue) {
            List<string> fieldHeadings = new List<string>();

            if (CanLoadFile()) {
                LoadFile();
                bool found = false;
                int recordLen = 0;
                int onChangeFldPosition = OnChangeFieldPosition;
                List<string> pastKeyValues = new List<string>();
                for (int lineIdx = HeaderRows; lineIdx < _loadedData.Count; lineIdx++) {
                    string[] line = _loadedData[lineIdx];
                    // Lines too short to hold the key column are skipped and never counted as
                    // keys.
                    if (line.Length > onChangeFldPosition) {
                        string onChangeKey = line[onChangeFldPosition];
                        // recordLen comes from the first data line whose key equals the requested
                        // value. If no line matches, it stays 0 and only controller fields are
                        // returned.
                        if (onChangeKey == onChangeFieldValue) {
                            recordLen = line.Length;
                            break;
                        }
                        if (!pastKeyValues.Contains(onChangeKey)) {
                            pastKeyValues.Add(onChangeKey);
                        }
                    }
                }

                if (IsMappingByHeading) {
                    // only mapping by field heading if IsMappingByHeading is true
                    // 
                    // Because we are mapping by header row, we need to calculate the 'header' rows in this hierarchical file. 
                    // Data file format is:
                    // column header data 
                    // repeated file data
                    //
                    int loadedHierarchicalKeyCount = IsFlatDataset ? 0 : OnChangeFieldValuesProtected.Count;
                    // Counts keys already seen before the requested one, plus header rows, less
                    // the keys that head the file; the next line then forces it to zero, so the
                    // scan below always starts at the first header row.
                    int extraDataRows = HeaderRows - loadedHierarchicalKeyCount + pastKeyValues.Count;
                    // With this reset the guard below always passes and the header search covers
                    // every header row, whatever key position was found.
                    extraDataRows = 0;
                    if (extraDataRows >= 0) {
                        // Take the first header row whose column count matches the record length.
                        for (int i = extraDataRows; i < HeaderRows && i < _loadedData.Count; i++) {
                            if (_loadedData[i].Length == recordLen) {
                                string[] headerFld = _loadedData[i];
                                for (int headingIdx = 0; headingIdx < headerFld.Length; headingIdx++) {
                                    if (string.IsNullOrEmpty(headerFld[headingIdx])) {
                                        // Blank headings get a name from their 1-based position.
                                        // This writes into the cached row in _loadedData, so later
                                        // readers of the same load see the filled-in names.
                                        headerFld[headingIdx] = JobDefinitionRsrc.CSV_READ_ADAPTER_FIELD_NAME_PFX + (headingIdx + 1).ToString();
                                    }
                                }
                                fieldHeadings = headerFld.ToList();
                                found = true;
                                break;
                            }
                        }
                    }

                }


                if (!found) {
                    // as a default, set generic headers
                    for (int i = 1; i <= recordLen; i++) {
                        fieldHeadings.Add(JobDefinitionRsrc.CSV_READ_ADAPTER_FIELD_NAME_PFX + i.ToString());
                    }
                }

                fieldHeadings.AddRange(ControllerFields);
            }

            return fieldHeadings;
        }

        public virtual bool IsValidReadController() {
            return GetIOControllerAdapter().IsValidController();
        }

        List<string> IReadInitiator.OnChangeFieldValues() {
            if (IsFlatDataset) {
                return new List<string>();
            }
            // Reloads the sample so the keys reflect the current file. Flat datasets have no keys.
            LoadFile();
            return OnChangeFieldValuesProtected;
        }

        void IReadInitiator.InitialiseTransformRecords() {
            if (IsFlatDataset) {
                // Create one record containing all of the fields.
                CreateFlatRecordDefinition(false);
            } else {
                bool isTop = true;
                foreach (string key in ((IReadInitiator)this).OnChangeFieldValues()) {
                    CreateHierarchicalRecordDefinition(key, key, false, isTop);
                    isTop = false;
                }
            }
        }

        TransformRecordDefinition IReadInitiator.GenerateRecordDefinition(bool createDisconnected) {
            return CreateFlatRecordDefinition(createDisconnected);
        }

        TransformRecordDefinition IReadInitiator.GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride, bool createDisconnected) {
            recordIdOverride = string.IsNullOrEmpty(recordIdOverride) ? onChangeFieldValue : recordIdOverride;
            // The record counts as top only when its key is the first key in the file.
            bool isTop = ((IReadInitiator)this).OnChangeFieldValues().FirstOrDefault() == onChangeFieldValue;
            return CreateHierarchicalRecordDefinition(recordIdOverride, onChangeFieldValue, createDisconnected, isTop);
        }

        RevisionList IReadInitiator.GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType) {
            return ReaderDifferenceDetector.StructuralDifferences(oldHeirarchyType, _tableAdapterFactory, this, this.TransformDefinition);
        }

        void IReadInitiator.RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList) {
            int recordLen = newDefinition.FieldCount();

            string onChangeFieldValue = GetOnChangeValueFromRecordDefinition(newDefinition);
            
            // determine mapping style
            var mappingStyle = existingDefinition.TransformDefinition.Options.GetProperty<MappingStylesType>(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE);

            // Position comparison is used whenever headers cannot be used for this key, even if
            // the option says heading mapping.
            if (!UseFieldHeaders(onChangeFieldValue) || mappingStyle == MappingStylesType.eByPosition) {
                // i.e., mapping by position
                GenerateDifferenceListForPositionMapping(existingDefinition, revisionList, recordLen);
            } else {
                // Some complexity here - because of DataField attribute. We want to make sure that a DataField attribute still maintains its association with its original field name, so that we allow the user to
                // manually set up renaming of fields. Hence the set-up of dataField the first time the transform is run.
                GenerateDifferenceListForHeadingMapping(existingDefinition, newDefinition, revisionList);
            }
            // The new record length is stored last. Position mapping compares against the
            // previous stored length, read from this same attribute, so this order matters.
            existingDefinition.Attributes.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, recordLen);
        }

        private void GenerateDifferenceListForHeadingMapping(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList) {
            List<string> updatedDataFieldList = new List<string>();
            List<string> dataFieldNames = new List<string>();
            bool hasDataAttributeFields = HasDataAttribute(existingDefinition);

            #region - check new fields against existing fields - look for modifications to field names, and new fields
            foreach (TransformRecordField fDef in newDefinition) {
                string fldName = fDef.Name;
                dataFieldNames.Add(fldName);
                TransformRecordField existingField = null;
                // Fields inherited from a parent are matched by their generated unique name.
                // DataField cannot be used here, because several fields may share one.
                if (fDef.HasAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME) && existingDefinition.HasField(fldName)) {
                    // if the newly read field has file-mapped fields, then we want to find the one match by name. We can do this because the name would have
                    // been generated by the parent record, so should still be unique. We cannot assume that the DataField is the correct field name to match on
                    // because multiple fields could have the same DataField attribute.
                    existingField = existingDefinition.FieldByName(fldName);
                } else if (hasDataAttributeFields) {
                    // DataField is the alternative way of mapping by field name.
                    // if we have some fields with a data field defined, then try mapping by that data field.
                    existingField = existingDefinition.FieldsByAttributeValue(DATA_FIELD_NAME, fldName).FirstOrDefault();
                } else {
                    // if we don't have any Datafield attributes then use field name mapping.
                    if (existingDefinition.HasField(fldName)) {
                        existingField = existingDefinition.FieldByName(fldName);
                    }
                }

                if (existingField == null) {
                    // some rules apply:
                    // -- yes: new field with tran pos and without dataField. Match our pos. This means new field names on update file headers.
                    // -- yes: new field with tran pos and without dataField. The field is in the positional index and has been re-named in the new header. This is the same as the prev point, but we just need to make sure we have no matching export fields.
                    // -- no: new field with tran pos and with dataField. New field appeared between existing fields without us taking a position in the existing import. This means files now have a moved position. However we don't want to start messing with exports because of this.
                    // -- no: new field without tran pos and with dataField.
                    string tranPosString = fDef.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS);
                    TransformRecordField existingFieldInPosition = existingDefinition.FieldsByAttributeValue(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, tranPosString).FirstOrDefault();
                    // The existing field at this position counts as renamed only when its old name
                    // is gone from the new definition. Otherwise the column is reported as a new
                    // field.
                    if (existingFieldInPosition != null &&
                        !newDefinition.HasField(existingFieldInPosition.Name)  // is not named differently in the new import definition
                        ) {
                        // a new field appearing in a position previously occupied by one without a datafield - change our field's datafield and match.
                        existingFieldInPosition.SetAttribute(DATA_FIELD_NAME, fldName);
                        // Recorded so that the deletion pass below does not also report this
                        // retargeted name as deleted.
                        updatedDataFieldList.Add(fldName);
                    } else {
                        // new field not found in the existing definition.
                        RecordRevision recordR = new RecordRevision(fldName, string.Empty, RevisionType.NewField) {
                            RecordId = existingDefinition.RecordId
                        };
                        revisionList.Add(recordR);
                    }
                } else {
                    // processing got here because we had a field match on the defined field name - field mappings could have changed in the existing definition
                    // At the very least, update the positional details of the existing field from the newly read definitions.
                    existingField.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, fDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS));
                }
            }
            #endregion
            #region check existing fields against new fields - look for deleted fields and name changes
            foreach (TransformRecordField rfDef in existingDefinition) {
                // walk through the fields and find the equivalent in the new record definition.
                bool hasDataFieldAttribute = rfDef.Attributes.HasAttribute(DATA_FIELD_NAME);
                string existingFldName = string.Empty;
                bool fieldIsFileMapped = false;
                if (rfDef.HasAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME)) {
                    existingFldName = rfDef.Name;
                    fieldIsFileMapped = true;
                } else {
                    existingFldName = hasDataFieldAttribute ? rfDef.AttributeByName(DATA_FIELD_NAME) : rfDef.Name;
                }

                

                if (!dataFieldNames.Contains(existingFldName)) {
                    // A name already in the revision list, or just retargeted, is not reported as
                    // deleted a second time.
                    if (revisionList.FirstOrDefault(i => i.FieldName == existingFldName) == null && !updatedDataFieldList.Contains(existingFldName)) {
                        RecordRevision recordR = new RecordRevision(rfDef.Name, string.Empty, RevisionType.DeleteField) {
                            RecordId = existingDefinition.RecordId,
                            Message = string.Format(GlobalResources.READ_DIFF_DETECT_FLD_NOT_FOUND_MSG, rfDef.Name)
                        };
                        revisionList.Add(recordR);
                    }
                } else if(!fieldIsFileMapped) {
                    // this means that the field still exists in the new file. 
                    // Only update transform position if the input field definition is not directly mapped to an export field.

                    TransformRecordField matchedField = null;
                    if (hasDataFieldAttribute) {
                        // if we had some fields with a data field then try mapping by the value of the data field.
                        matchedField = newDefinition.FieldsByAttributeValue(DATA_FIELD_NAME, existingFldName).FirstOrDefault();
                    } else {
                        // if we don't have any Datafield attributes then use field name mapping.
                        matchedField = newDefinition.FieldByName(existingFldName);
                    }

                    if (matchedField != null) {
                        rfDef.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, matchedField.Attributes.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS));
                    }
                }


            }
            #endregion
            
            // sort the fields in the record definition
            existingDefinition.Sort(this);
        }

        private static void GenerateDifferenceListForPositionMapping(TransformRecordDefinition existingDefinition, RevisionList revisionList, int newFieldCount) {
            var existingFieldCount = Convert.ToInt32(existingDefinition.Attributes.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_RECLEN));
            // Growth is reported as one generic "newfield" entry, since position mapping gives no
            // names for the extra columns.
            if (existingFieldCount < newFieldCount) {
                RecordRevision recordR = new RecordRevision("newfield", string.Empty, RevisionType.NewField) {
                    RecordId = existingDefinition.RecordId
                };
                revisionList.Add(recordR);
            } else if (existingFieldCount > newFieldCount) {
                // Each position past the new length that an existing field occupies is reported as
                // deleted. For example, going from 5 to 3 checks positions 4 and 5.
                for (int i = newFieldCount + 1; i <= existingFieldCount; i++) {
                    var fieldNameMatches = existingDefinition.FieldsByAttributeValue(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, i.ToString());
                    if (fieldNameMatches.Count > 0) {
                        string missingFieldName = fieldNameMatches[0].Name;
                        RecordRevision recordR = new RecordRevision(missingFieldName, string.Empty, RevisionType.DeleteField) {
                            RecordId = existingDefinition.RecordId,
                            Message = string.Format(GlobalResources.READ_DIFF_DETECT_FLD_NOT_FOUND_MSG, missingFieldName)
                        };
                        revisionList.Add(recordR);
                    }
                }
                // If the record shrank but no field held the lost positions, one generic deletion
                // still records the change. This check counts every entry in the list, not only
                // those added here.
                if (revisionList.Count == 0) {
                    RecordRevision recordR = new RecordRevision("newfield", string.Empty, RevisionType.DeleteField) {
                        RecordId = existingDefinition.RecordId
                    };
                    revisionList.Add(recordR);
                }
            }
        }

        private string GetOnChangeValueFromRecordDefinition(TransformRecordDefinition recordDefinition) {
            foreach (TransformRecordField fld in recordDefinition) {
                if (fld.Attributes.HasAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE)) {
                    return fld.Attributes.AttributeByName(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE);
                }
            }
            return string.Empty;
        }

        private TransformRecordDefinition CreateFlatRecordDefinition(bool createDisconnected) {
            return CreateFieldsInRecordDefinition(this.TransformDefinition.GenerateUniqueRecordId(DEFAULT_FLAT_DS_RECORD_ID), ((IReadInitiator)this).FieldNames(), -1, string.Empty, createDisconnected, true);
        }

        private TransformRecordDefinition CreateHierarchicalRecordDefinition(string recordId, string onChangeVal, bool createDisconnected, bool isTop) {
            return CreateFieldsInRecordDefinition(this.TransformDefinition.GenerateUniqueRecordId(recordId), FieldNames(onChangeVal), this.OnChangeFieldPosition, onChangeVal, createDisconnected, isTop);
        }

        protected TransformRecordDefinition CreateFieldsInRecordDefinition(string recordId, List<string> fieldNames, int onChangeFld, string onChangeVal, bool createDisconnected, bool isTop) {
            // Record ids must be unique within the transform. Callers pass ids through
            // GenerateUniqueRecordId first.
            if (this.TransformDefinition.HasRecord(recordId)) {
                throw new JobDefinitionException(GlobalResources.TFM_DEF_DUPLICATE_RECORD_ID);
            }
            TransformRecordDefinition result = null;
            bool hasParent = this.TransformDefinition.ParentTransform != null;
            bool parentCouldCauseFieldNameClash = hasParent && WillParentCauseFieldNameClash(fieldNames);

            if (createDisconnected) {
                result = new TransformRecordDefinition(this.TransformDefinition.JobDefinition.XmlHelper, this.TransformDefinition);
                result.HashCode = this.TransformDefinition.JobDefinition.GenerateHash();
                result.SetRecordId(recordId);
            } else if (hasParent && this.TransformDefinition.ParentTransform.TransformRecordCount() > 0 && isTop) {
                result = this.TransformDefinition.TopRecordDefinition;
            } else {
                result = this.TransformDefinition.CreateTransformRecord(recordId);
            }

            if (hasParent && parentCouldCauseFieldNameClash) {
                RenameFieldsFromParent(_tableAdapterFactory, this, this.TransformDefinition.TopRecordDefinition);
            }

            result.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, fieldNames.Count.ToString());
            int currentControllerPos = CONTROLLER_FIELD_POS_START;
            List<string> controllerFields = ControllerFields;
            for (int i = 0; i < fieldNames.Count; i++) {
                int fieldPos = i + 1;
                string fieldName = fieldNames[i];
                string uniqueFieldName = result.GenerateUniqueFieldName(fieldName);
                bool isControllerField = controllerFields.Contains(fieldName);
                TransformRecordField fld = result.CreateField(uniqueFieldName);
                fld.Type = IntManFieldTypeEnum.eString;
                string fieldOnChangeVal = string.Empty;
                // onChangeFld is 0-based and fieldPos is 1-based. Flat records pass -1, so no
                // field gets an on-change value there.
                if (onChangeFld + 1 == fieldPos) {
                    fieldOnChangeVal = onChangeVal;
                }
                if (isControllerField) {
                    // Controller fields take positions counting up from CONTROLLER_FIELD_POS_START
                    // + 1, so they stay apart from file column positions.
                    fld.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, ++currentControllerPos);
                } else {
                    fld.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, fieldPos);
                }
                fld.SetAttribute(DATA_FIELD_NAME, uniqueFieldName);
                fld.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true); // Used to flag back up fields that can be mapped.
                fld.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, 0);
                // An empty on-change value fails IsValidAttribute, so only the key column carries
                // the attribute.
                if (((ITransformTableAdapter)this).IsValidAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, fieldOnChangeVal))
                    fld.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, fieldOnChangeVal);
            }

            if (hasParent) {
                string fieldNamePrefix = parentCouldCauseFieldNameClash ? this.TransformDefinition.ParentTransform?.TransformId + "_" : string.Empty;
                foreach (TransformRecordField fld in ParentFields) {
                    // Skips parent fields already present by hash. This matters when the top
                    // record is reused and already holds them.
                    if (result.FieldByHash(fld.HashCode) == null) {
                        string fldName = fieldNamePrefix + fld.Name;
                        if(!createDisconnected) {
                            // if we have been asked not to create disconnected, make sure the names do not collide with the other fields.
                            fldName = result.GenerateUniqueFieldName(fldName);
                        }
                        TransformRecordField tfmFld = result.CreateField(fldName, fld.HashCode);
                        tfmFld.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, fld.Name);
                        tfmFld.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
                        tfmFld.Type = IntManFieldTypeEnum.eString;
                    }
                }
            }

            return result;
        }

        protected int MaxFieldSize(List<string[]> textFile) {
            // An empty sample gives 0 columns instead of throwing from Max.
            return textFile.Select(line => line.Length).DefaultIfEmpty(0).Max();
        }

        protected virtual bool UseFieldHeaders(string onChangeValue) {
            if (IsMappingByHeading) {
                if (_loadedData == null || _loadedData.Count < 1) {
                    return false;
                }
                int headerRows = HeaderRows;
                // A single header row on a flat dataset is always used, even when the sample holds
                // only that row. Otherwise enough rows must have loaded to cover every header row.
                if (headerRows == 1 && IsFlatDataset) {
                    return true;
                }
                if (headerRows != 0 && _loadedData.Count >= headerRows) {
                    return true;
                }
            }
            return false;
        }

        protected virtual bool CanLoadFile() {
            return !string.IsNullOrEmpty(Delimiter) && IsValidReadController();
        }

        /// <summary>
        /// We only want to pull a set number of files, otherwise we could read the entire file into memory - bit overkill.
        /// </summary>
        protected virtual void LoadFile() {
            var controller = GetIOControllerAdapter();
            // The controller is reset before each load, so every call re-reads from the start and
            // replaces _loadedData instead of appending to it.
            controller.ResetController(_transactionProvider.GetTransaction());

            int fileReadCnt = 0;
            _loadedData = new List<string[]>();
            // Reads at most MAX_FILE_PARSE (5) text chunks, so only the start of a large source is
            // sampled. fileReadCnt++ counts even when a chunk comes back empty.
            while (!controller.EOF && fileReadCnt++ < MAX_FILE_PARSE) {
                string fileData = controller.FetchNextTextData();
                if (fileData.Length > 0) {
                    CSVParser csvParser = new CSVParser(fileData, Delimiter, false);
                    while (!csvParser.EOF) {
                        _loadedData.Add(csvParser.NextLine());
                    }
                }
            }
        }

        #region - data type-safety casts

        private string Delimiter {
            get {
                return this.TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_DELIMITER);
            }
        }

        protected int HeaderRows {
            get {
                int hdrRows;
                int.TryParse(this.TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN), out hdrRows);
                return hdrRows;
            }
        }

        protected int FooterRows {
            get {
                int ftrRows;
                int.TryParse(this.TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN), out ftrRows);
                return ftrRows;
            }
        }

        protected MappingStylesType MappingStyle {
            get {
                return this.TransformDefinition.Options.GetProperty<MappingStylesType>(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE);
            }
        }

        protected bool IsMappingByHeading {
            get {
                return MappingStyle != MappingStylesType.eByPosition;
            }
        }

        protected eInputReaderHeirarchyType HierarchyStyle {
            get {
                return this.TransformDefinition.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS);
            }
        }

        protected bool IsFlatDataset {
            get {
                return HierarchyStyle == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
            }
        }

        protected int OnChangeFieldPosition {
            get {
                int fldPos;
                if (int.TryParse(this.TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS), out fldPos)) {
                    // The option holds a 1-based column and is turned into a 0-based index. A
                    // missing or unparsable option leaves 0, and anything below zero is clamped to
                    // 0, so the first column is the default key.
                    fldPos--;
                }
                if (fldPos < 0) {
                    return 0;
                }
                return fldPos;
            }
        }

        protected List<string> OnChangeFieldValuesProtected {
            get {
                // Header rows are skipped so that heading text is never taken as a key value. Keys
                // keep the order of their first appearance, and the first key marks the top
                // record.
                int skipRows = HeaderRows > 0 ? HeaderRows : 0;
                int keyFldPos = OnChangeFieldPosition;
                int keyValueCount = 0;
                List<string> keys = new List<string>();
                for (int i = skipRows; i < _loadedData.Count; i++) {
                    string[] arr = _loadedData[i];
                    if (arr.GetUpperBound(0) >= keyFldPos) {
                        string key = arr[keyFldPos];
                        if (!keys.Contains(key)) {
                            // Key detection fails once a 65th distinct key appears or a new key is
                            // longer than 250 characters. This caps how many hierarchical records
                            // one sample can create.
                            if (keyValueCount >= 64 || key.Length > 250) {
                                throw new JobDefinitionException(GlobalResources.TFM_DEF_CSV_READ_INIT_KEY_DETECT_FAILED);
                            }
                            keyValueCount++;
                            keys.Add(key);
                        }
                    }
                }
                return keys;
            }
        }

        protected List<string> ControllerFields {
            get {
                return GetIOControllerAdapter().ControllerFields;
            }
        }

        #endregion

        private static bool HasDataAttribute(TransformRecordDefinition existingDefinition) {
            return existingDefinition.Any(i => i.Attributes.HasAttribute(DATA_FIELD_NAME));
        }
    }
}
