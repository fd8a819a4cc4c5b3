/*
 * Converts between a transform record definition and an editable DataTable field map, in both
 * directions. GenerateTable builds one row per field, with columns supplied by the adapter. When
 * the adapter requires a parent record field list, the rows come from the input record's fields.
 * Each of those is matched to the record's own fields, and an import flag column is filled in.
 * SaveFieldMapTableToTransform first compares the table with the record in GenerateRevisionList.
 * It stops there if destructive revisions are found and not forced. Otherwise
 * PropagateRevisionsCallBack writes the rows back, pushes revisions to dependent records and
 * re-sorts fields by a temporary index attribute that both passes strip in their finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Pelrobex.Resources;

using Pelrobex.JobDefinition.Revisioning;


namespace Pelrobex.JobDefinition
{

    /// <summary>
    /// Manage the interface between transformations and DataTables representing them.
    /// </summary>
    public class TableTransformAdapter
    {
        /// <summary>
        /// Name of a temporary field attribute holding each kept row's 1-based position; it drives
        /// the final Sort and is deleted from every field in finally blocks, so it never stays on
        /// the definition.
        /// </summary>
        private const String IDX_FLD_ID = "SYS.IDXID";
        /// <summary>
        /// Handed to RevisionPropagator so revisions can reach records that depend on the edited
        /// one.
        /// </summary>
        private readonly TableAdapterFactory _tableAdapterFactory;

        //================================================================================
        //                           Public functions

        public TableTransformAdapter(TableAdapterFactory tableAdapterFactory)
        {
            _tableAdapterFactory = tableAdapterFactory;
        }

        /// <summary>
        /// Generate a Datatable representing a record in a Transform definition. 
        /// </summary>
        /// <param name="tableAdapter">An ITransformTableAdapter appropriate for the underlying IOController.</param>
        /// <param name="recordHash">The hash value identifying the record of to render.</param>
        public static DataTable GenerateTable(TransformDefinition transformDefinition, ITransformTableAdapter tableAdapter, String recordHash)
        {
            // The adapter's default attributes become the definition's field attribute template
            // before the record is resolved by hash and the work is passed to the overload below.
            List<String> attributeList = tableAdapter.GetDefaultAttributes();
            transformDefinition.SetFieldAttributeTemplate(attributeList, false);
            TransformRecordDefinition recDef = transformDefinition.RecordDefByHash(recordHash);
            return GenerateTable(transformDefinition, tableAdapter, recDef, recordHash);
        }

        /// <summary>
        /// Generate a Datatable representing a record in a Transform definition. 
        /// </summary>
        /// <param name="tableAdapter">An ITransformTableAdapter appropriate for the underlying IOController.</param>
        /// <param name="recordHash">The hash value identifying the record of to render.</param>
        public static DataTable GenerateTable(TransformDefinition transformDefinition, ITransformTableAdapter tableAdapter, TransformRecordDefinition recDef, String recordHash)
        {
            // One column per attribute name from the adapter; the table is named after recordHash,
            // which lets the short SaveFieldMapTableToTransform overload find the record again
            // through fieldMap.TableName.
            List<String> visibleFldAttribs = tableAdapter.GetFieldMapFields();
            Int32 attributeListSize = visibleFldAttribs.Count;

            DataTable result = new DataTable(recordHash);
            foreach (String attribName in visibleFldAttribs)
            {
                result.Columns.Add(new DataColumn(attribName));
            }

            List<String> inputKeyAttribs = null;
            String fldNameVarAttrib = String.Empty;
            Boolean selectableFieldList = false;
            IEnumerator<TransformRecordField> fldDefEnum;

            Int32 inputKeyAttribsCount = 0;
            // In this mode the rows list the input record's fields rather than the record's own,
            // so the user can pick which input fields to carry; fldNameVarAttrib says which
            // attribute holds the field name in the table.
            if (tableAdapter.RequiresParentRecordFieldList(recDef.RecordId))
            {
                selectableFieldList = true;
                fldNameVarAttrib = GlobalResources.XML_ATTR_IMPORT_FLD_NAME;

                String inputRecordId = String.Empty;
                // The input record is looked up by the generic import id attribute when present,
                // otherwise by the record's plain "id" attribute.
                if (recDef.Attributes.HasAttribute(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR))
                {
                    inputRecordId = recDef.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);
                }
                else
                {
                    inputRecordId = recDef.Attributes.AttributeByName("id");
                }
                
                fldDefEnum = tableAdapter.GetParentRecordFieldList(transformDefinition, inputRecordId);
                inputKeyAttribs = tableAdapter.InputFieldKeyAttributes();

                inputKeyAttribsCount = inputKeyAttribs.Count;
                // Without renamable fields the name column maps to the ordinary field name
                // attribute instead of the import name attribute.
                if (!tableAdapter.SupportsRenamableFields(recDef.RecordId))
                {
                    fldNameVarAttrib = GlobalResources.XML_ATTR_FLD_NAME;
                }
            }
            else
            {
                fldNameVarAttrib = GlobalResources.XML_ATTR_FLD_NAME;
                fldDefEnum = recDef.GetEnumerator();
            }

            // Rewinds the enumerator where supported; enumerators that reject Reset are used from
            // their current position.
            ResetFieldEnumerator(fldDefEnum);

            while (fldDefEnum.MoveNext())
            {
                TransformRecordField outFld = fldDefEnum.Current;
                Boolean fldHasCorrespondingInput = false;
                DataRow newRow = result.NewRow();

                // Builds one key/value pair per input key attribute from the parent field and
                // looks the record up by all of them; with a single key that is the name
                // attribute, the field's Name is used as the value. Only an exact single match
                // counts, and then outFld switches to the record's own field so its attributes
                // fill the row; zero or several matches keep the parent field.
                if (selectableFieldList)
                {
                    List<KeyValuePair<String, String>> keyMatches = new List<KeyValuePair<String, String>>();
                    for (Int32 idx = 0; idx < inputKeyAttribsCount; idx++)
                    {
                        String fldAttribName = inputKeyAttribs[idx];
                        String attribValue = outFld.AttributeByName(fldAttribName);
                        if ((inputKeyAttribsCount == 1) && (fldAttribName == fldNameVarAttrib))
                        {
                            attribValue = outFld.Name;
                        }

                        keyMatches.Add(new KeyValuePair<String, String>(fldAttribName, attribValue));
                    }

                    List<TransformRecordField> trfList = recDef.FieldsByAttributeValue(keyMatches);
                    if (trfList.Count == 1)
                    {
                        fldHasCorrespondingInput = true;
                        outFld = trfList[0];
                    }
                }

                for (Int32 idx = 0; idx < attributeListSize; idx++)
                {
                    String attribName = visibleFldAttribs[idx];

                    // Every column is filled from outFld except one case: the name column of an
                    // unmatched parent field in selectable mode, outside generate transforms. That
                    // case goes to the branch below and shows the parent's plain field name; for
                    // example, a parent field whose name attribute is Amount gets Amount in the
                    // name column.
                    if (fldHasCorrespondingInput || (!selectableFieldList) ||
                        (attribName != fldNameVarAttrib) || (transformDefinition.TransformType == TransformTypes.eGenerate))
                    {
                        if (attribName == GlobalResources.XML_GENERIC_TYPE_ATTR)
                        {
                            // The type attribute is held as a numeric enum id and shown as its
                            // description text; SaveFieldMapTableToTransform converts it back.
                            newRow[attribName] = FieldTypeToDescription(outFld.AttributeByName(attribName));
                        }
                        else if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
                        {
                            // The import flag is always true outside selectable mode. In
                            // selectable mode it is true when the record has at least one matching
                            // field. With one key attribute the match is on the name attribute
                            // value alone. With several, it is on every key pair together.
                            Boolean delField = true;
                            if (selectableFieldList)
                            {
                                if (inputKeyAttribsCount == 1)
                                {
                                    delField = (recDef.FieldsByAttributeValue(fldNameVarAttrib, outFld.AttributeByName(fldNameVarAttrib)).Count != 0);
                                }
                                else
                                {
                                    List<KeyValuePair<String, String>> keyMatches = new List<KeyValuePair<String, String>>();
                                    for (Int32 count = 0; count < inputKeyAttribsCount; count++)
                                    {
                                        String fldAttribName = inputKeyAttribs[count];
                                        String attribValue = outFld.AttributeByName(fldAttribName);
                                        if ((inputKeyAttribsCount == 1) && (fldAttribName == fldNameVarAttrib))
                                        {
                                            attribValue = outFld.Name;
                                        }


                                        keyMatches.Add(new KeyValuePair<String, String>(fldAttribName, attribValue));
                                    }

                                    delField = (recDef.FieldsByAttributeValue(keyMatches).Count != 0);
                                }
                            }
                            newRow[attribName] = delField;
                        }
                        else
                        {
                            // All other columns go through the adapter, which may reformat the
                            // stored attribute value for display.
                            newRow[attribName] = tableAdapter.GetFieldAttributeValue(attribName, outFld.AttributeByName(attribName), outFld);
                        }
                    }
                    else if (attribName == fldNameVarAttrib)
                    {
                        newRow[fldNameVarAttrib] =
                                        tableAdapter.GetFieldAttributeValue(GlobalResources.XML_ATTR_FLD_NAME,
                                                outFld.AttributeByName(GlobalResources.XML_ATTR_FLD_NAME), outFld);
                    }
                }

                // Rows enter in the Added state; deleting such a row removes it from the table
                // outright, so only rows accepted earlier reach the save code as Deleted rows with
                // an Original version.
                result.Rows.Add(newRow);
            }

            return result;
        }

        /// <summary>
        /// Translate an edited field map DataTable to a transform definition. Destructive revisions are only applied when forced.
        /// </summary>
        /// <param name="tableAdapter">An ITransformTableAdapter appropriate for the underlying IOController.</param>
        /// <param name="fieldMap">A DataTable representing a transform record definition.</param>
        /// <returns>The list of revisions.</returns>
        public RevisionList SaveFieldMapTableToTransform(TransformDefinition transformDefinition, ITransformTableAdapter tableAdapter, DataTable fieldMap, bool forceDestructiveRevisions)
        {
            // The record is found by the table name that GenerateTable set to its hash; no
            // new-record revision is given and propagation is on.
            return SaveFieldMapTableToTransform(transformDefinition, tableAdapter, fieldMap, transformDefinition.RecordDefByHash(fieldMap.TableName), null, true, forceDestructiveRevisions);
        }

        /// <summary>
        /// Translate an edited field map DataTable to a transform definition.
        /// </summary>
        /// <param name="tableAdapter">An ITransformTableAdapter appropriate for the underlying IOController.</param>
        /// <param name="fieldMap">A DataTable representing a transform record definition.</param>
        /// <param name="recordDefinition">The record definition with which to sysnch the DataTable.</param>
        /// <param name="newRecordRevision">If the DataTable represents a new record, a RecordRevision with the appropriate information.</param>
        /// <param name="propagateRevisions">If true, then the changes are also propagated to any children in the dependency tree </param>
        /// <returns>The list of revisions.</returns>
        public RevisionList SaveFieldMapTableToTransform(
            TransformDefinition transformDefinition,
            ITransformTableAdapter tableAdapter,
            DataTable fieldMap,
            TransformRecordDefinition recordDefinition,
            RecordRevision newRecordRevision,
            Boolean propagateRevisions, Boolean forceDestructiveRevisions)
        {
            RevisionList revisions = null;
            // Existing records get a revision list computed by comparing the table with the
            // record; new records use only the supplied NewRecord revision, and any other revision
            // type raises ArgumentException.
            if (newRecordRevision == null)
            {
                revisions = GenerateRevisionList(transformDefinition, tableAdapter, fieldMap, recordDefinition);
                // Nothing has been written to the record yet; the returned list carries the
                // revisions, including delete confirmation messages, and a repeat call with
                // forceDestructiveRevisions true applies them.
                if (!forceDestructiveRevisions && revisions.HasDestructiveRevisions)
                {
                    return revisions;
                }
            }
            else
            {
                if (newRecordRevision.RevisionType != RevisionType.NewRecord)
                {
                    throw new ArgumentException(String.Format(JobDefinitionRsrc.TABLE_ADAPTER_INVALID_REVISON_ARG, newRecordRevision.RevisionType), "newRecordRevision");
                }
                revisions = new RevisionList();
                revisions.Add(newRecordRevision);
            }

            // With propagateRevisions false the table is not written to the record at all; only
            // the revision list is returned.
            if (propagateRevisions)
            {
                PropagateRevisionsCallBack(transformDefinition, tableAdapter, fieldMap, recordDefinition, newRecordRevision, revisions);
            }
            return revisions;
        }

        public void PropagateRevisionsCallBack(TransformDefinition transformDefinition, ITransformTableAdapter tableAdapter, DataTable fieldMap,
                                                TransformRecordDefinition recordDefinition,
                                                RecordRevision newRecordRevision,
                                                RevisionList revisions)
        {
            // Counts kept rows in table order (1, 2, 3 ...) for the IDX_FLD_ID attribute used by
            // the final sort.
            Int32 idxID = 0;
            try
            {
                var attribValues = ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum));

                //Generate the list of attributes - exception the name - since we do not want to set a field name at this point.
                List<String> fieldAttributeList = tableAdapter.GetFieldMapFields();
                // The name column is left out of the attribute copy because names are set
                // separately through Name after translation by the adapter.
                fieldAttributeList.Remove(GlobalResources.XML_ATTR_FLD_NAME);
                Boolean fldImport = true;

                // Only tables built in selectable mode carry the import flag column; without it
                // every non-deleted row is treated as imported.
                Boolean containsImportColumn = fieldMap.Columns.Contains(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);

                //Validate that there are no field replications in the field table...this should not happen but trap anyway.
                ValidateFieldNames(tableAdapter, fieldMap, transformDefinition, containsImportColumn);

                //=================================================
                //Set any extended properties. First step is to copy any extended attributes - normally this will be for generic file ...
                SetExtdPropertiesToRecordDefinition(recordDefinition, fieldMap);

                foreach (DataRow inResultField in fieldMap.Rows)
                {
                    if (inResultField.RowState != DataRowState.Deleted)
                    {
                        if (containsImportColumn)
                        {
                            fldImport = Convert.ToBoolean(inResultField[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD]);
                        }

                        // A row whose import flag is false deletes the field with that row's hash;
                        // rows flagged true are updated or created.
                        if ((containsImportColumn) && (!fldImport))
                        {
                            String origHashcode = (String)inResultField["hashcode"];
                            recordDefinition.DeleteFieldByHashCode(origHashcode);
                        }
                        else if (fldImport)
                        {
                            String origHashcode = (String)inResultField["hashcode"];
                            String tfFldName = (String)tableAdapter.TranslateAttributeValue(GlobalResources.XML_ATTR_FLD_NAME, inResultField[GlobalResources.XML_ATTR_FLD_NAME].ToString(), inResultField);
                            TransformRecordField outResultField;

                            // A field found by the row's hash keeps its identity and is renamed if
                            // the translated name differs. Otherwise a new field is created with
                            // the row's hash. The first NewField revision with that name then
                            // receives the hash, since GenerateRevisionList created NewField
                            // revisions with an empty hash.
                            if (recordDefinition.FieldByHash(origHashcode) != null)
                            {
                                outResultField = recordDefinition.FieldByHash(origHashcode);
                                if (tfFldName != outResultField.Name)
                                {
                                    outResultField.Name = tfFldName;
                                }
                            }
                            else
                            {
                                String newHash = inResultField["hashcode"].ToString();
                                outResultField = recordDefinition.CreateField(tfFldName, newHash);

                                //Patch the Revision to contain the new Hash.
                                foreach (RecordRevision revision in revisions)
                                {
                                    if (revision.FieldName == tfFldName &&
                                                revision.RevisionType == RevisionType.NewField)
                                    {
                                        revision.FieldHash = newHash;
                                        break;
                                    }
                                }
                            }

                            // Records the row order; the field Sort below uses it so the record's
                            // field order follows the table.
                            outResultField.SetAttribute(IDX_FLD_ID, ++idxID);

                            Int32 attribCt = 0;
                            // Valid values are written to the field and invalid ones remove the
                            // attribute. The hashcode column is skipped because it identifies the
                            // field rather than describing it. The type description is converted
                            // back to its integer enum value.
                            foreach (String attribName in fieldAttributeList)
                            {
                                Object attribValue = inResultField[attribName];
                                if (tableAdapter.IsValidAttribute(attribName, attribValue))
                                {
                                    if (attribName != "hashcode")
                                    {
                                        if (attribName == GlobalResources.XML_GENERIC_TYPE_ATTR)
                                        {
                                            attribValue = Convert.ToInt32(ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), attribValue.ToString()));
                                        }
                                        outResultField.SetAttribute(attribName, attribValue);
                                    }
                                }
                                else
                                {
                                    outResultField.DeleteAttribute(attribName);
                                }
                                attribCt++;
                            }
                        }
                    }
                    else   //This is a delete..
                    {
                        // A deleted row's current values cannot be read, so the hash comes from
                        // the Original version; a DBNull hash becomes null through "as" and, like
                        // an empty one, is skipped.
                        String hashcode = inResultField["hashcode", DataRowVersion.Original] as String;
                        if (!String.IsNullOrEmpty(hashcode))
                        {
                            recordDefinition.DeleteFieldByHashCode(hashcode);
                        }
                        continue;
                    }
                }

                //Update any child records...
                RevisionPropagator revisionPropagator = new RevisionPropagator(_tableAdapterFactory, transformDefinition);
                // Runs after the record itself is updated, so dependent records receive revisions
                // whose NewField hashes are already filled in.
                revisionPropagator.PropagateRevision(revisions, false, null);

                recordDefinition.Sort(IDX_FLD_ID, IntManFieldTypeEnum.eLongInt);

                // Deleted rows are removed and current values become the originals, so the next
                // save compares against this state.
                fieldMap.AcceptChanges();
            }
            finally
            {
                // Strips the index attribute from every field even when validation or propagation
                // throws.
                recordDefinition.ToList<TransformRecordField>().ForEach((fldDef) =>
                {
                    fldDef.DeleteAttribute(IDX_FLD_ID);
                });
            }
        }

        //=======================================================================
        //                        Private methods.

        private static RevisionList GenerateRevisionList(TransformDefinition transformDefinition, ITransformTableAdapter tableAdapter,
                                                         DataTable fieldMap,
                                                         TransformRecordDefinition recordDefinition)
        {
            try
            {
                RevisionList revisions = new RevisionList();
                String recordId = recordDefinition.RecordId;

                Boolean containsImportColumn = fieldMap.Columns.Contains(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);
                Boolean inputValidated = tableAdapter.RequiresParentRecordFieldList(recordId);

                Int32 idxID = 0;
                foreach (DataRow inRow in fieldMap.Rows)
                {
                    // True means the row is kept, taken from the import flag when that column
                    // exists; false marks a field the user chose not to import.
                    Boolean delField = true;
                    String hashcode = String.Empty;
                    RecordRevision rr = null;

                    if (inRow.RowState != DataRowState.Deleted)
                    {
                        // A DBNull hash cell leaves the hash as an empty string.
                        if (!inRow.IsNull("hashcode"))
                        {
                            hashcode = (String)inRow["hashcode"];
                        }

                        if (containsImportColumn)
                        {
                            delField = Convert.ToBoolean(inRow[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD]);
                        }

                        String attribValue = (String)tableAdapter.TranslateAttributeValue(GlobalResources.XML_ATTR_FLD_NAME, inRow[GlobalResources.XML_ATTR_FLD_NAME].ToString(), inRow);
                        TransformRecordField fldDef = recordDefinition.FieldByHash(hashcode);
                        if (fldDef != null)
                        {
                            // Numbered the same way as in PropagateRevisionsCallBack; the finally
                            // block removes the attribute again before returning.
                            fldDef.SetAttribute(IDX_FLD_ID, ++idxID);
                        }

                        String fldTypeValue = inRow[GlobalResources.XML_GENERIC_TYPE_ATTR] as String;
                        IntManFieldTypeEnum fieldType = (IntManFieldTypeEnum)ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), fldTypeValue);
                        // Picks at most one revision per row. A kept row with no field for its
                        // hash gives NewField with an empty hash, patched later. A kept row whose
                        // translated name differs from the field's gives RenameField; for example,
                        // a field Qty with name cell Quantity gives Qty to Quantity. An unkept row
                        // whose name is still in the record gives DeleteField with a confirmation
                        // message.
                        if ((fldDef == null) && delField)
                        {
                            rr = new RecordRevision(attribValue, String.Empty, RevisionType.NewField);
                            rr.FieldType = fieldType;
                        }
                        else if ((fldDef != null) && (attribValue != fldDef.Name) && delField)
                        {
                            rr = new RecordRevision(fldDef.Name, attribValue, RevisionType.RenameField);
                            rr.FieldHash = fldDef.HashCode;
                        }
                        else if (recordDefinition.HasField(attribValue) && !delField)
                        {
                            //Delete any fields
                            rr = new RecordRevision(attribValue, String.Empty, RevisionType.DeleteField);
                            rr.Message = String.Format(JobDefinitionRsrc.TFM_DEF_DELETE_FLD_CONFIRM, attribValue);
                        }

                        // Checked separately from the choice above, so a row can yield both a
                        // rename and a type change; the type revision uses the new name and
                        // carries the field's hash.
                        if ((fldDef != null) && (fldDef.Type != fieldType))
                        {
                            revisions.Add(new RecordRevision(attribValue, String.Empty, RevisionType.ChangeFldType)
                            {
                                RecordId = recordId,
                                FieldType = fieldType,
                                FieldHash = fldDef.HashCode
                            });
                        }
                    }
                    else
                    {
                        // A deleted row's name is read from its Original version and yields a
                        // DeleteField revision without a confirmation message.
                        String attribValue = (String)tableAdapter.TranslateAttributeValue(GlobalResources.XML_ATTR_FLD_NAME, inRow[GlobalResources.XML_ATTR_FLD_NAME, DataRowVersion.Original].ToString(), inRow);
                        rr = new RecordRevision(RevisionType.DeleteField)
                        {
                            FieldName = attribValue
                        };
                    }

                    if (rr != null)
                    {
                        // Each chosen revision is stamped with the record id; ChangeFldType
                        // revisions set it when built.
                        rr.RecordId = recordId;
                        revisions.Add(rr);
                    }
                }

                return revisions;
            }
            finally
            {
                if (recordDefinition != null)
                {
                    recordDefinition.ToList<TransformRecordField>().ForEach((fldDef) =>
                    {
                        fldDef.DeleteAttribute(IDX_FLD_ID);
                    });
                }
            }
        }

        /// <summary>
        /// Collects the translated names of non-deleted, kept rows. A name seen a second time is
        /// recorded once, so A, B, A, A gives the list A. Any duplicate raises
        /// JobDefinitionException listing them with ", ". Empty names still count as duplicates but
        /// are left out of the message text.
        /// </summary>
        internal static void ValidateFieldNames(ITransformTableAdapter tableAdapter, DataTable table, TransformDefinition transformDefinition, Boolean tableHasImportFld)
        {
            List<String> fieldNames = new List<String>();
            List<String> dupFieldNames = new List<String>();

            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    Boolean fldImport = true;
                    if (tableHasImportFld)
                    {
                        fldImport = Convert.ToBoolean(row[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD]);
                    }

                    if (fldImport)
                    {
                        String tfFldName = (String)tableAdapter.TranslateAttributeValue(GlobalResources.XML_ATTR_FLD_NAME, row[GlobalResources.XML_ATTR_FLD_NAME].ToString(), row);
                        if (fieldNames.Contains(tfFldName) && !dupFieldNames.Contains(tfFldName))
                        {
                            dupFieldNames.Add(tfFldName);
                        }

                        fieldNames.Add(tfFldName);
                    }
                }
            }

            if (dupFieldNames.Count > 0)
            {
                String dupFieldName = String.Join(", ", dupFieldNames.Where((i) => !String.IsNullOrEmpty(i)).ToArray());
                throw new JobDefinitionException(String.Format(JobDefinitionRsrc.RECORD_DEF_DUP_FLD_NAME, dupFieldName));
            }
        }

        /// <summary>
        /// Each extended property of the table is written to the record attributes under its key's
        /// text, with its value converted by ToString.
        /// </summary>
        internal static void SetExtdPropertiesToRecordDefinition(TransformRecordDefinition recDef, DataTable fieldMap)
        {
            PropertyCollection extdProperties = fieldMap.ExtendedProperties;
            foreach (var key in extdProperties.Keys)
            {
                recDef.Attributes.SetAttribute(key.ToString(), extdProperties[key].ToString());
            }
        }

        /// <summary>
        /// A value that does not parse as an integer, including null, falls back to eString; a
        /// parsed number is cast to the enum as is, without a range check.
        /// </summary>
        private static string FieldTypeToDescription(string value)
        {
            IntManFieldTypeEnum enumValue = IntManFieldTypeEnum.eString;
            Int32 valueId = 0;
            if (Int32.TryParse(value, out valueId))
            {
                enumValue = (IntManFieldTypeEnum)valueId;
            }

            return ResourceEnumConverter.ConvertToString(enumValue);
        }

        private static void ResetFieldEnumerator(IEnumerator<TransformRecordField> fldList)
        {
            try
            {
                fldList.Reset();
            }
            catch (NotSupportedException)
            {
                //Some field enumerators do not support Reset.
            }
        }
        /// <summary>
        /// This is for debugging purpses - builds tab-separated text from a table.
        /// </summary>

        public static void WriteTable(String note, DataTable result)
        {

            String row = String.Empty;
            foreach (DataColumn col in result.Columns)
            {
                row += col.ColumnName + "\t";
            }
            foreach (DataRow record in result.Rows)
            {
                row = String.Empty;
                foreach (DataColumn col in result.Columns)
                {
                    row += record[col] + "\t";
                }
            }
        }

    }
}
