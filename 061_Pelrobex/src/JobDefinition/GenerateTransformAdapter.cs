/*
 * Answers the table-adapter questions for a generate transform mostly with fixed values. It offers
 * a fixed list of default attributes, accepts every attribute and lets record ids map one-to-one
 * onto outputs. Structural edits such as adding, renaming or retyping fields and records throw
 * NotSupportedException, while deletes and hash changes return at once. The only value conversion
 * coerces the XML relative-path attribute to a boolean; every other attribute passes through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Pelrobex.JobDefinition
{
    using Pelrobex.Resources;

    public class GenerateTransformAdapter : ITransformTableAdapter
    {
        /// <summary>
        /// Set only by InitialiseTransform.
        /// </summary>
        private TransformDefinition _tfmDef;

        /// <summary>
        /// Empty: fields need no adapter-specific setup when they are initialised.
        /// </summary>
        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {

        }


        /// <summary>
        /// Every attribute name and value is accepted, so validation never rejects anything through
        /// this adapter.
        /// </summary>
        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            return true;
        }


        /// <summary>
        /// A new list is built on each call, so a caller that changes it does not affect later
        /// calls.
        /// </summary>
        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            return new List<String>
            {
                "hashcode",
                GlobalResources.XML_ATTR_FLD_NAME,
                GlobalResources.XML_ATTR_FLD_TYPE,
                GlobalResources.XML_ATTR_XML_READ_REL_PATH,
                GlobalResources.XML_ATTR_XML_READ_XPATH,
            };
        }


        /// <summary>
        /// The field map uses the same five entries as the default attributes; the cast is needed
        /// because explicitly implemented members can only be reached through the interface.
        /// </summary>
        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            return ((ITransformTableAdapter)this).GetDefaultAttributes();
        }


        /// <summary>
        /// Always returns null rather than a converted value, whatever the field.
        /// </summary>
        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            return null;
        }


        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            // Only the relative-path attribute is converted; any other field returns its value as
            // given.
            if (field == GlobalResources.XML_ATTR_XML_READ_REL_PATH)
            {
                if (value != null)
                {
                    string attributeValue = value.ToString();
                    bool boolValue;
                    // bool.TryParse ignores case, so "True", "TRUE" and "false" are handled here
                    // first.
                    if (bool.TryParse(attributeValue, out boolValue ))
                        return boolValue;

                    int intValue=0;
                    // Numeric text falls back to Convert.ToBoolean, which gives true for any
                    // nonzero value: "1" and "5" become true, "0" becomes false.
                    if (int.TryParse(attributeValue, out intValue))
                        return Convert.ToBoolean(intValue);
                }

                // A null value, or text that is neither boolean nor integer (for example "yes"),
                // ends up as false.
                return false;
            }

            return value;
        }


        void ITransformTableAdapter.InitialiseTransform(TransformDefinition transformDefinition)
        {
            _tfmDef = transformDefinition;
        }



        /// <summary>
        /// Returns the value unchanged; the record row is ignored.
        /// </summary>
        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            return value;
        }

        /// <summary>
        /// Always false, whatever the record id; GetParentRecordFieldList below throws if it is
        /// called.
        /// </summary>
        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            return false;
        }

        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Fields are neither renamable nor selectable for any record id.
        /// </summary>
        bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
        {
            return false;
        }

        bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
        {
            return false;
        }
        bool ITransformTableAdapter.SupportsRenamableRecords()
        {
            return true;
        }

        /// <summary>
        /// One-to-one mapping: input record "Order" yields the single output ["Order"].
        /// </summary>
        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            return new List<string>() { inputRecordId };
        }

        /// <summary>
        /// Input fields are identified by the name attribute alone.
        /// </summary>
        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            return new List<string> { GlobalResources.XML_ATTR_FLD_NAME };
        }

        /// <summary>
        /// This and the following add, rename and change-parent operations all throw
        /// NotSupportedException.
        /// </summary>
        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            throw new NotSupportedException();
        }

        void ITransformTableAdapter.RenameField(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
            throw new NotSupportedException();
        }

        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
        {
            throw new NotSupportedException();
        }

        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            throw new NotSupportedException();
        }

        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
            throw new NotSupportedException();
        }

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, Revisioning.RevisionList revisionList)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Field and record deletes, like the hash changes further down, need no adapter work and
        /// return immediately.
        /// </summary>
        void ITransformTableAdapter.OnFieldDelete(RecordRevision revision)
        {
            return;
        }

        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
            return;
        }

        /// <summary>
        /// Field type changes throw, unlike field and record hash changes, which are accepted
        /// silently.
        /// </summary>
        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
            throw new NotSupportedException();
        }

        void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
            return;
        }

        void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
            return;
        }
        /// <summary>
        /// A new array is returned on each read, listing data file and web service controllers.
        /// </summary>
        Resources.IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            get { return new[]{Resources.IOControllerType.Data_File, Resources.IOControllerType.Web_Service}; }
        }

        bool ITransformTableAdapter.IsSortable
        {
            get { return false; }
        }
    }
}
