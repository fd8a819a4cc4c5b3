/*
 * Builds dictionaries of Sage analysis code mappings, keyed by each mapping's
 * FriendlyPropertyName, and uses them to copy transaction field values onto an analysis-coded Sage
 * entity. SetAnalysisCodes fetches its mappings through the transaction-aware static overload and
 * caches them per type name and transaction id, so reusing one instance across records avoids
 * fetching them again. Each set field is either checked against the code's listed values before
 * being written, or written directly when the code allows overtyping.
 */
using Pelrobex.Data.Transform;
using Sage.Accounting.Common;
using Sage.Accounting.Common.Extensions;
using Sage.Accounting.Common.Factories;
using System;
using System.Collections.Generic;

namespace Pelrobex.Connectors.Sage200
{
    public class AnalysisCodeHelper
    {
        #region - static methods -

        /// <summary>
        /// Keeps only mappings whose AnalysisCodeDbKey is not null, keyed by FriendlyPropertyName.
        /// Dictionary.Add throws ArgumentException if two kept mappings share that name.
        /// </summary>
        public static Dictionary<string, AnalysisCodeMapping> GetAnalysisCodeMappings(Sage.Accounting.Application application, string sageTypeClassName)
        {
            var mappings = new Dictionary<string, AnalysisCodeMapping>();

            var collection = AnalysisCodeMappingCollectionFactory.Factory.FetchForClass(sageTypeClassName);
            foreach (AnalysisCodeMapping mapping in collection)
            {
                if (mapping.AnalysisCodeDbKey.IsNull == false)
                {
                    //  NOTE: updated from ui name to fieldName as it was possible to get duplicates between products
                    //          Such as code code to product code
                    mappings.Add(mapping.FriendlyPropertyName, mapping);
                }
            }
            return mappings;
        }

        /// <summary>
        /// Works like the overload above but takes the class name from the type's full name. It
        /// also keeps only mappings whose friendly name exists as a field on the transaction.
        /// </summary>
        public static Dictionary<string, AnalysisCodeMapping> GetAnalysisCodeMappings(Transaction transaction, Type sageType)
        {
            var mappings = new Dictionary<string, AnalysisCodeMapping>();
            var collection = AnalysisCodeMappingCollectionFactory.Factory.FetchForClass(sageType.FullName);
            foreach (AnalysisCodeMapping mapping in collection)
            {
                //  only maintain the ones we have mapped;
                string analysisCode = mapping.FriendlyPropertyName;
                if (mapping.AnalysisCodeDbKey.IsNull == false && transaction.HasField(analysisCode))
                {
                    mappings.Add(analysisCode, mapping);
                }
            }
            return mappings;
        }

        #endregion

        #region - private members -

        /// <summary>
        /// Maps a key built from the type's full name and the transaction id to that pair's
        /// filtered mappings. Entries are never removed, so they last as long as the instance.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, AnalysisCodeMapping>> _mappingsCache = new Dictionary<string, Dictionary<string, AnalysisCodeMapping>>();

        #endregion

        #region - public methods -

        public void SetAnalysisCodes(Transaction transaction, Type analyisCodeType, IAnalysisCodedEntity sageObject)
        {
            // The type name and transaction id are joined with no separator. For example, type A.B
            // with transaction id Item gives the key A.BItem. The mappings for that key are
            // fetched only on its first use.
            var key = analyisCodeType.FullName + transaction.TransactionId;
            if (!_mappingsCache.ContainsKey(key))
                _mappingsCache.Add(key, GetAnalysisCodeMappings(transaction, analyisCodeType));
            foreach (var mapping in _mappingsCache[key].Values)
            {
                string friendlyFldName = mapping.FriendlyPropertyName;
                string propertyName = mapping.PropertyName;

                // Only fields set on this record are written; for unset fields the entity's
                // existing analysis value is left untouched.
                if (transaction.IsFieldSet(friendlyFldName)){
                    string transactionValue = transaction.GetValue(friendlyFldName).ToString();

                    // Codes that do not allow overtype must match one of their listed values;
                    // codes that allow it accept any text.
                    if (!mapping.AnalysisCode.AllowOvertype)
                        SetMappedAnalysisCode(sageObject, mapping, propertyName, friendlyFldName, transactionValue);
                    else
                        SetAnalysisProperty(sageObject, propertyName, transactionValue);
                }
            }
        }

        private void SetMappedAnalysisCode(IAnalysisCodedEntity sageObject, AnalysisCodeMapping mapping, string propertyName, string friendlyFldName, string transactionValue)
        {
            foreach (AnalysisCodeValue val in mapping.AnalysisCode.Values)
            {
                // An empty value matches on the first listed value and is written as is. If the
                // code lists no values, the loop never runs and even an empty value reaches the
                // throw below.
                if (val.Value == transactionValue || string.IsNullOrEmpty(transactionValue) == true)
                {
                    SetAnalysisProperty(sageObject, propertyName, transactionValue);
                    return;
                }
            }

            // Reached only when no listed value equals the text exactly, with case-sensitive
            // string equality. The message carries the field name and the rejected value.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, friendlyFldName, transactionValue));
        }

        private static void SetAnalysisProperty(IAnalysisCodedEntity sageObject, string propertyName, string transactionValue)
        {
            sageObject.SetAnalysisValueByPropertyName(propertyName, transactionValue);
            sageObject.SetAnalysisValueByPropertyName(propertyName, transactionValue);

        }
        #endregion
    }
}
