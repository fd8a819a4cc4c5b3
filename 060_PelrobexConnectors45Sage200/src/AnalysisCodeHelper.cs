/*
 * Applies a transaction's field values to the analysis codes of a Sage object. SetAnalysisCodes
 * gets the mappings for an entity type from the transaction-aware overload of
 * GetAnalysisCodeMappings and caches them per type and transaction id in _mappingsCache. It then
 * goes through each mapping whose friendly field is set on the transaction. If the analysis code
 * forbids overtyping, SetMappedAnalysisCode checks the value against the code's defined values;
 * otherwise SetAnalysisProperty writes the value as given. Both lookups skip mappings whose
 * AnalysisCodeDbKey is null.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform.InteropThunk;
using Sage.Accounting.Common;
using Sage.Accounting.Common.Extensions;
using Sage.Accounting.Common.Factories;

namespace Pelrobex.Connectors45.Sage200
{
    public class AnalysisCodeHelper
    {
        /// <summary>
        /// Returns the mappings for the class named by sageTypeClassName, keyed by
        /// FriendlyPropertyName, keeping only mappings tied to an analysis code (non-null
        /// AnalysisCodeDbKey).
        /// </summary>
        public static Dictionary<string, AnalysisCodeMapping> GetAnalysisCodeMappings(Sage.Accounting.Application application, string sageTypeClassName)
        {
            var mappings = new Dictionary<string, AnalysisCodeMapping>();
            AnalysisCodeMappingCollection analysisCodeMappingCollection = AnalysisCodeMappingCollectionFactory.Factory.FetchForClass(sageTypeClassName);
            foreach (AnalysisCodeMapping mapping in analysisCodeMappingCollection)
            {
                if (!mapping.AnalysisCodeDbKey.IsNull)
                {
                    // Dictionary.Add throws ArgumentException if two kept mappings share a
                    // FriendlyPropertyName.
                    mappings.Add(mapping.FriendlyPropertyName, mapping);
                }
            }
            return mappings;
        }



        /// <summary>
        /// Same filter as the other overload, but the class name comes from sageType.FullName, and
        /// a mapping is also kept only when the transaction has a field with its friendly name.
        /// </summary>
        public static Dictionary<string, AnalysisCodeMapping> GetAnalysisCodeMappings(Transaction transaction, Type sageType)
        {
            var mappings = new Dictionary<string, AnalysisCodeMapping>();
            AnalysisCodeMappingCollection analysisCodeMappingCollection = Sage.Accounting.Common.Factories
                .AnalysisCodeMappingCollectionFactory.Factory.FetchForClass(sageType.FullName);
            foreach (AnalysisCodeMapping mapping in analysisCodeMappingCollection)
            {
                string friendlyFieldName = mapping.FriendlyPropertyName;
                // HasField takes the name by ref, so the dictionary key is read from the variable
                // after that call rather than from the mapping itself.
                if (!mapping.AnalysisCodeDbKey.IsNull && transaction.HasField(ref friendlyFieldName))
                {
                    mappings.Add(friendlyFieldName, mapping);
                }
            }
            return mappings;
        }

        /// <summary>
        /// Mapping sets per entity type and transaction, held for the life of this helper instance
        /// so later records reuse the lookup instead of fetching again.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, AnalysisCodeMapping>> _mappingsCache
            = new Dictionary<string, Dictionary<string, AnalysisCodeMapping>>();

        public void SetAnalysisCodes(Transaction transaction, Type analyisCodeType, IAnalysisCodedEntity sageObject)
        {
            // The key is a plain concatenation with no separator, e.g. a type "Sage.X.Line" and
            // transaction id "7" give "Sage.X.Line7".
            string cacheKey = analyisCodeType.FullName + transaction.TransactionId();
            if (!_mappingsCache.ContainsKey(cacheKey))
            {
                _mappingsCache.Add(cacheKey, GetAnalysisCodeMappings(transaction, analyisCodeType));
            }

            Dictionary<string, AnalysisCodeMapping> mappings = _mappingsCache[cacheKey];
            foreach (AnalysisCodeMapping mapping in mappings.Values)
            {
                string friendlyFldName = mapping.FriendlyPropertyName;
                string propertyName = mapping.PropertyName;

                // Fields not set on the transaction are skipped, so the object keeps whatever
                // value it already had for that analysis property.
                if (transaction.IsFieldSet(ref friendlyFldName))
                {
                    string value = transaction.GetFieldValues(ref friendlyFldName).ToString();
                    // When overtyping is not allowed, the incoming value must match one of the
                    // code's defined values; otherwise any value is written unchecked.
                    if (!mapping.AnalysisCode.AllowOvertype)
                    {
                        SetMappedAnalysisCode(sageObject, mapping, propertyName, friendlyFldName, value);
                    }
                    else
                    {
                        SetAnalysisProperty(sageObject, propertyName, value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the value and returns at the first defined value that equals it (ordinal,
        /// case-sensitive ==), or at once when the value is null or empty. Example: defined values
        /// "A" and "B" with value "C" reach the throw. Because the empty check sits inside the
        /// loop, an empty value is also rejected when the code has no defined values.
        /// </summary>
        private void SetMappedAnalysisCode(IAnalysisCodedEntity sageObject, AnalysisCodeMapping mapping, string propertyName, string friendlyFldName, string transactionValue)
        {
            foreach (AnalysisCodeValue value in mapping.AnalysisCode.Values)
            {
                string codeValue = value.Value;
                if (codeValue == transactionValue || string.IsNullOrEmpty(transactionValue))
                {
                    SetAnalysisProperty(sageObject, propertyName, transactionValue);
                    return;
                }
            }
            // Reports the friendly field name as {0} and the rejected value as {1} in the resource
            // format string.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, friendlyFldName, transactionValue));
        }

        private static void SetAnalysisProperty(IAnalysisCodedEntity sageObject, string propertyName, string transactionValue)
        {
            sageObject.SetAnalysisValueByPropertyName(propertyName, transactionValue);
            sageObject.SetAnalysisValueByPropertyName(propertyName, transactionValue);
        }
    }
}
