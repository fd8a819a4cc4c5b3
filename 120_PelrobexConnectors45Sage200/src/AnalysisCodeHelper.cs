/*
 * Checks import transaction values against Sage 200 analysis code mappings and writes them onto an
 * analysis-coded Sage object. The static methods build a dictionary of mappings keyed by friendly
 * property name for a class. SetAnalysisCodes keeps those dictionaries in an instance cache, so
 * one helper instance reuses the lookup for each type and transaction pairing. For each mapped
 * field that the transaction has set, a code that forbids overtyping must match one of its listed
 * values, or be empty, before it is written. Codes that allow overtyping are written as given.
 */
using Pelrobex.Data.Transform;
using System;
using System.Collections.Generic;
using Sage.Accounting.Common;
using Sage.Accounting.Common.Extensions;
using Sage.Accounting.Common.Factories;
using Sage.Utils;

namespace Pelrobex.Connectors45.Sage200
{
    public class AnalysisCodeHelper
    {
        /// <summary>
        /// Keyed by the analysis-coded type's full name followed by the transaction id. Entries are
        /// never removed, so the cache lasts as long as this helper instance.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, AnalysisCodeMapping>> _mappingsCache= 
            new Dictionary<string, Dictionary<string, AnalysisCodeMapping>>();

        public static Dictionary<string, AnalysisCodeMapping> GetAnalysisCodeMappings(Sage.Accounting.Application application, string sageTypeClassName)
        {
            var mappings = new Dictionary<string, AnalysisCodeMapping>();
            var analysisCodeMappingCollection = AnalysisCodeMappingCollectionFactory.Factory.FetchForClass(sageTypeClassName);
            
            foreach (AnalysisCodeMapping analysisCodeMapping in analysisCodeMappingCollection)
            {
                // Mappings with a null database key are skipped. Dictionary.Add throws if two
                // mappings share a friendly property name.
                if(!analysisCodeMapping.AnalysisCodeDbKey.IsNull)
                    mappings.Add(analysisCodeMapping.FriendlyPropertyName, analysisCodeMapping);
            }

            return mappings;
        }

        public static Dictionary<string, AnalysisCodeMapping> GetAnalysisCodeMappings(Transaction transaction,  Type sageType)
        {
            var mappings = new Dictionary<string, AnalysisCodeMapping>();
            var analysisCodeMappingCollection =AnalysisCodeMappingCollectionFactory.Factory.FetchForClass(sageType.FullName);

            foreach (AnalysisCodeMapping analysisCodeMapping in analysisCodeMappingCollection)
            {
                var friendlyPropertyName = analysisCodeMapping.FriendlyPropertyName;

                // The result also depends on which fields the transaction defines, which is why
                // the cache key in SetAnalysisCodes includes the transaction id.
                if(!analysisCodeMapping.AnalysisCodeDbKey.IsNull && transaction.HasField(friendlyPropertyName))
                    mappings.Add(friendlyPropertyName, analysisCodeMapping);
            }

            return mappings;
        }

        public void SetAnalysisCodes(Transaction transaction, Type analyisCodeType, IAnalysisCodedEntity sageObject)
        {
            // For example, type full name "A.B" and transaction id 7 give the key "A.B7".
            var cacheKey = analyisCodeType.FullName + transaction.TransactionId;
            if (!_mappingsCache.ContainsKey(cacheKey))
                _mappingsCache.Add(cacheKey, GetAnalysisCodeMappings(transaction, analyisCodeType));

            var transactionMappings = _mappingsCache[cacheKey];

            foreach (var mapping in transactionMappings.Values)
            {
                var transactionPropertyName = mapping.FriendlyPropertyName;
                var sagePropertyName = mapping.PropertyName;

                // Fields the transaction leaves unset are skipped, so the Sage object keeps its
                // current value for them.
                if (!transaction.IsFieldSet(transactionPropertyName)) continue;

                var transactionValue = transaction.GetValue(transactionPropertyName).ToString();

                // A code without overtype must be validated against its defined values. An
                // overtyped code accepts any text.
                if (!mapping.AnalysisCode.AllowOvertype)
                {
                    SetMappedAnalysisCode(sageObject, mapping, sagePropertyName, transactionPropertyName, transactionValue);
                }
                else
                {
                    SetAnalysisProperty(sageObject, sagePropertyName, transactionValue);
                }
            }
        }

        private void SetMappedAnalysisCode(IAnalysisCodedEntity sageObject, AnalysisCodeMapping mapping, string propertyName, string friendlyFldName, string transactionValue)
        {
            foreach (AnalysisCodeValue analysisCodeValue in mapping.AnalysisCode.Values)
            {
                var sageValue = analysisCodeValue.Value;

                // An empty transaction value is accepted on the first pass of the loop. If the
                // code has no defined values at all, even an empty value falls through to the
                // exception.
                if (sageValue == transactionValue || string.IsNullOrEmpty(transactionValue))
                {
                    SetAnalysisProperty(sageObject, propertyName, transactionValue);
                    return;
                }
            }

            // Reached when no defined value matches. The message names the friendly field and the
            // rejected value.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, friendlyFldName, transactionValue));
        }

        private static void SetAnalysisProperty(IAnalysisCodedEntity sageObject, string propertyName, string transactionValue)
        {
            sageObject.SetAnalysisValueByPropertyName(propertyName, transactionValue);
            sageObject.SetAnalysisValueByPropertyName(propertyName, transactionValue);
        }
    }
}
