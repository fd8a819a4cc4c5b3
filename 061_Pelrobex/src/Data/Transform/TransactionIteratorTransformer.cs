/*
 * Converts the hierarchy walked by a TransactionIterator into a Json.NET object. The transactions
 * of each level become a JSON array stored under the first transaction's id. Each transaction
 * becomes an object holding its fields, and child records are converted recursively into
 * properties of their parent's object. The iterator is moved down with MoveChild before each
 * recursive call and moved back up in that call's finally block, so the parent's loop carries on
 * at its own level. A field map per record id, shared across the whole conversion, supplies the
 * output property names.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.JobDefinition;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pelrobex.Data.Transform
{
    public static class TransactionIteratorTransformer
    {
        private const string FIELD_VALUE_DELIMITER = ",";
        private const string FIELD_VALUE_EMPTY = " ";

        public static JObject TransformToJSON(this TransactionIterator iterator)
        {
            JObject root = new JObject();

            // Created once per conversion and passed down to every level, so each record's field
            // map is built the first time its id is met and reused after that.
            var fieldMap = new Dictionary<string, TransformRecordFieldMap>();
            ConvertToArray(iterator, root, fieldMap);

            return root;
        }

        private static void ConvertToArray(TransactionIterator iterator, JObject insertObject, Dictionary<string, TransformRecordFieldMap> fieldMap)
        {
            try
            {
                TransformRecordFieldMap recordFieldMap = null;
                string rootName = null;
                bool isFirst = true;
  
                JArray transactionsArray = new JArray();
                while (iterator.Read())
                {
                    Transaction transaction = iterator.Item();

                    // Only the first transaction sets the array name and the field map; later
                    // transactions at the same level reuse both.
                    if (isFirst == true)
                    {
                        rootName = transaction.TransactionId;

                        if (!fieldMap.TryGetValue(rootName, out recordFieldMap)) {
                            recordFieldMap = new TransformRecordFieldMap(transaction.Definition);
                            fieldMap.Add(rootName, recordFieldMap);
                        }

                        isFirst = false;
                    }
                    
                    JObject currentTransaction = ConvertTransactionToJObject(transaction, recordFieldMap);

                    foreach (var childRecord in transaction.Definition.ChildrenRecords)
                    {
                        if (iterator.MoveChild(childRecord.RecordId))
                        {
                            // The recursive call adds the child's array to currentTransaction and,
                            // in its finally block, moves the iterator back to this level before
                            // the next child record is tried.
                            ConvertToArray(iterator, currentTransaction, fieldMap);
                        }
                    }


                    transactionsArray.Add(currentTransaction);
                }

                // An empty level adds nothing, which also keeps rootName from being used while it
                // is still null.
                if (transactionsArray.Count > 0)
                {
                    insertObject.Add(new JProperty(rootName, transactionsArray));
                }                
            }
            finally { 
                // Runs even when conversion throws, so each call undoes the MoveChild made by its
                // caller; at the top level there is no parent, so the position is left as it is.
                if (iterator.HasParent()) {iterator.MoveParent(); }
            }
        }

        private static JObject ConvertTransactionToJObject(Transaction transaction, TransformRecordFieldMap recDefMap)
        {
            JObject txJObj = new JObject();

            foreach (TransformRecordField def in transaction.Definition)
            {
                JProperty jprop = null;

                string defName = recDefMap.GetValue(def.Name);
                // Unset fields are still written, as JSON null, so every transaction object has
                // the full field list of its definition.
                if (transaction.IsFieldSet(def.Name))
                {
                    object val = transaction.GetValue(def.Name);
                    ArrayList sVals = val as ArrayList;

                    // Multi-valued fields arrive as an ArrayList and are flattened to a single
                    // string; any other value is stored as it is.
                    jprop = new JProperty(defName, sVals != null ? TransformMultiValField(sVals) : val);
                }
                else
                {
                    jprop = new JProperty(defName, null);
                }

                // Json.NET's JObject.Add throws when a property of that name already exists, so
                // two fields that map to the same output name stop the conversion.
                txJObj.Add(jprop);
            }

            return txJObj;
        }

        private static string TransformMultiValField(ArrayList values)
        {
            StringBuilder sb = new StringBuilder();
            for (int idx = 0; idx < values.Count; idx++)
            {
                // Null and empty items are written as a space, so the buffer is non-empty after
                // the first item and this comma test stays correct; for example [1, null, "", "x"]
                // gives "1, , ,x".
                if (sb.Length != 0) { sb.Append(FIELD_VALUE_DELIMITER); }

                object curVal = values[idx];
                if (curVal == null)
                {
                    sb.Append(FIELD_VALUE_EMPTY);
                    continue;
                }

                string strVal = curVal.ToString();
                sb.Append(string.IsNullOrEmpty(strVal) ? FIELD_VALUE_EMPTY : strVal);                
            }


            return sb.ToString();
        }
    }
}
