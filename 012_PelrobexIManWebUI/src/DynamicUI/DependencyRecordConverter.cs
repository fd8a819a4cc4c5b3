/*
 * Rebuilds DependencyRecord objects from the string-keyed dictionaries that JavaScriptSerializer
 * produces when reading JSON, so a client-side dependency record can come back as a typed object.
 * Deserialize reads the record keys and turns the ChildrenIds list into a string array. It then
 * converts each entry of Fields into a DependencyField, including that field's list of Key/Value
 * context pairs. Serialize throws instead of writing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Collections.ObjectModel;

using Pelrobex.Utils;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class DependencyRecordConverter : JavaScriptConverter
    {
        /// <summary>
        /// These are the JSON member names expected on a record object; each must match exactly.
        /// </summary>
        private const string PROP_DEP_REC_REC_ID = "RecordId";
        private const string PROP_DEP_REC_PARENT_REC_ID = "ParentId";
        private const string PROP_DEP_REC_CHILD_IDS = "ChildrenIds";
        private const string PROP_DEP_REC_FIELDS = "Fields";
        private const string PROP_DEP_REC_IS_SYSTEM_REC = "IsSystem";

        /// <summary>
        /// These are the member names expected on each field object. ContextValues holds an array
        /// of objects, each with Key and Value members.
        /// </summary>
        private const string PROP_DEP_FLD_CONTEXT_VAL = "ContextValue";
        private const string PROP_DEP_FLD_CONTEXT_MULTI_VAL = "ContextValues";
        private const string PROP_DEP_FLD_DEP_GRP = "DependencyGroup";
        private const string PROP_DEP_FLD_FLD = "Field";
        private const string PROP_DEP_FLD_FLD_ID = "FieldId";
        private const string PROP_DEP_FLD_FLD_TYPE = "FieldType";
        private const string PROP_DEP_FLD_FRC_UPD = "ForceUpdate";
        private const string PROP_DEP_FLD_FMLA = "Formula";
        private const string PROP_DEP_FLD_IDX = "Index";
        private const string PROP_DEP_FLD_MUST_SELECT = "MustSelect";
        private const string PROP_DEP_FLD_READ_ONLY = "ReadOnly";
        private const string PROP_DEP_FLD_UNIQUE_ID = "UniqueClientContextID";
        
        
        #region JavaScriptConverter Members

        /// <summary>
        /// Registering this converter with a JavaScriptSerializer routes only DependencyRecord
        /// through Deserialize.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get {

                return new ReadOnlyCollection<Type>(new List<Type>(
                           new Type[] { 
                                   typeof(DependencyRecord), 
                            }
                        ));
            }
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            throw new NotImplementedException("Serialisation is supported intrinsically by the standard serialiser.");
        }

        /// <summary>
        /// Every listed key must be present, because indexing a missing key throws
        /// KeyNotFoundException. A null IsSystem, FieldType, ForceUpdate, Index, MustSelect or
        /// ReadOnly value throws on ToString. A null ChildrenIds becomes an empty array, and any
        /// requested type other than DependencyRecord returns null.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            if (dictionary == null)
                throw new ArgumentNullException("dictionary");

            if (type == typeof(DependencyRecord))
            {
                DependencyRecord record = new DependencyRecord()
                    {
                        RecordId = dictionary[PROP_DEP_REC_REC_ID] as string,
                        ParentId = dictionary[PROP_DEP_REC_PARENT_REC_ID] as string,
                        ChildrenIds = dictionary[PROP_DEP_REC_CHILD_IDS] != null ? 
                                        (string[])(dictionary[PROP_DEP_REC_CHILD_IDS] as System.Collections.ArrayList).ToArray(typeof(string)) :
                                        new string[0],
                        IsSystem = Converter.ConvertTo<bool>(dictionary[PROP_DEP_REC_IS_SYSTEM_REC].ToString())
                    };

                // A null Fields entry leaves this list empty, so record.Fields becomes an empty
                // array, not null.
                List<DependencyField> fields = new List<DependencyField>();
                if (dictionary[PROP_DEP_REC_FIELDS] != null)
                {
                    foreach (object o in (dictionary[PROP_DEP_REC_FIELDS] as System.Collections.ArrayList))
                    {
                        // Each array element is a nested JSON object, which the serialiser
                        // supplies as a string-keyed dictionary.
                        IDictionary<string, object> field = o as IDictionary<string, object>;
                        DependencyField depField = new DependencyField()
                        {
                            ContextValue = field[PROP_DEP_FLD_CONTEXT_VAL] != null ? field[PROP_DEP_FLD_CONTEXT_VAL].ToString() : null,
                            ContextValues = new Dictionary<string, string>(),
                            DependencyGroup = field[PROP_DEP_FLD_DEP_GRP] as string,
                            Field = field[PROP_DEP_FLD_FLD] as string,
                            FieldId = field[PROP_DEP_FLD_FLD_ID] as string,
                            FieldType = Converter.ConvertTo<IntManFieldTypeEnum>(field[PROP_DEP_FLD_FLD_TYPE].ToString()),
                            ForceUpdate = Converter.ConvertTo<bool>(field[PROP_DEP_FLD_FRC_UPD].ToString()),
                            Formula = field[PROP_DEP_FLD_FMLA] as string,
                            Index = Converter.ConvertTo<int>(field[PROP_DEP_FLD_IDX].ToString()),
                            MustSelect = Converter.ConvertTo<bool>(field[PROP_DEP_FLD_MUST_SELECT].ToString()),
                            ReadOnly = Converter.ConvertTo<bool>(field[PROP_DEP_FLD_READ_ONLY].ToString()),
                            UniqueClientContextID =  field[PROP_DEP_FLD_UNIQUE_ID] as string
                        };

                        //get each of the context values...
                        if ( field[PROP_DEP_FLD_CONTEXT_MULTI_VAL] != null && 
                            field[PROP_DEP_FLD_CONTEXT_MULTI_VAL] is System.Collections.ArrayList )
                        {
                            // Each pair needs a Key and a Value. ContextValues is a Dictionary
                            // here, so a repeated Key throws on Add, and so does a null Key.
                            foreach (object ctxVal in (field[PROP_DEP_FLD_CONTEXT_MULTI_VAL] as System.Collections.ArrayList))
                            {
                                IDictionary<string, object> ctxDict = ctxVal as IDictionary<string, object>;
                                depField.ContextValues.Add(ctxDict["Key"] as string, ctxDict["Value"] as string);
                            }
                        }

                        fields.Add(depField);
                    }
                }
                record.Fields = fields.ToArray();
                return record;
            }

            return null;
        }

        #endregion
    }
}
