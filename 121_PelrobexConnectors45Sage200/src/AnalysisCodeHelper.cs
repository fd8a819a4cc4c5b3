/*
 * Copies analysis-code values from an import transaction onto a Sage entity. SetAnalysisCodes
 * builds a dictionary once for each type name and transaction id and keeps it in _mappingsCache.
 * The dictionary holds the Sage analysis-code mappings whose field the transaction has. For each
 * such field the transaction has set, the value is either checked against the code's list of
 * allowed values or, when overtyping is allowed, written straight through. Both paths end in
 * SetAnalysisProperty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Data.Transform;
using Sage.Accounting.Common;
using Sage.Accounting.Common.Factories;
using Sage.ObjectStore;
using Sage.Accounting.Exceptions.Common;
using Sage.Accounting.Common.Extensions;
using Sage.Accounting.Stock;
using Sage.Accounting.Common.Analysis;
using Sage.Accounting.SQLAccounts;

namespace Pelrobex.Connectors45.Sage200
{
	public class AnalysisCodeHelper
	{
		/// <summary>
		/// Keyed by the Sage type's full name joined to the transaction id, and holds mappings
		/// keyed by friendly property name; it lives as long as this helper instance.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, AnalysisCodeMapping>> _mappingsCache = new Dictionary<string, Dictionary<string, AnalysisCodeMapping>>();
		
		/// <summary>
		/// Collects each mapping for the named class that has an analysis code assigned, keyed by
		/// friendly property name; a second mapping with the same friendly name would make Add
		/// throw.
		/// </summary>
		public static Dictionary<string, AnalysisCodeMapping> GetAnalysisCodeMappings(Sage.Accounting.Application application, string sageTypeClassName)
		{
            Dictionary<string, AnalysisCodeMapping> mappings = new Dictionary<string, AnalysisCodeMapping>();
            foreach (AnalysisCodeMapping analysisCodeMapping in AnalysisCodeMappingCollectionFactory.Factory.FetchForClass(sageTypeClassName))
            {
                if (!analysisCodeMapping.AnalysisCodeDbKey.IsNull)
                {
                    mappings.Add(analysisCodeMapping.FriendlyPropertyName, analysisCodeMapping);
                }

            }
            return mappings;
		}

		/// <summary>
		/// Returns dictionary of mappings where we have the value from the transaction.
		/// </summary>
		public static Dictionary<string, AnalysisCodeMapping> GetAnalysisCodeMappings(Transaction transaction, Type sageType)
		{
            Dictionary<string, AnalysisCodeMapping> mappings = new Dictionary<string, AnalysisCodeMapping>();
            foreach (AnalysisCodeMapping analysisCodeMapping in AnalysisCodeMappingCollectionFactory.Factory.FetchForClass(sageType.FullName))
			{
                string sageFieldKey = analysisCodeMapping.FriendlyPropertyName;

				//is the field set, and is it present in the column set. If not, disreagard the field.
                if (!analysisCodeMapping.AnalysisCodeDbKey.IsNull
				&&  transaction.HasField(sageFieldKey))
				{				
					mappings.Add(sageFieldKey, analysisCodeMapping);
				}
			}
            return  mappings;
		}

		/// <summary>
		/// Sets the analysis codes on the Sage object if any mappings set up for them.
		/// </summary>
		public void SetAnalysisCodes(Transaction transaction, Type analyisCodeType, IAnalysisCodedEntity sageObject)
		{
            string cacheKey = analyisCodeType.FullName + transaction.TransactionId;
			if (!_mappingsCache.ContainsKey(cacheKey))
			{
				// The mapping lookup runs only on the first call for a given type and transaction
				// id; later calls reuse the stored dictionary.
				_mappingsCache.Add(cacheKey, GetAnalysisCodeMappings(transaction, analyisCodeType));
			}
			
			foreach(AnalysisCodeMapping mapping in _mappingsCache[cacheKey].Values)
			{
				string fldName		= mapping.FriendlyPropertyName;
                string propertyName = mapping.PropertyName;

				//is the field set. If not, disreagard the field.
				if (transaction.IsFieldSet(fldName))
				{				
                    string transactionValue = transaction.GetValue(fldName).ToString();
					// Codes that allow overtyping accept any text, while the others must match one
					// of their defined values.
					if (!mapping.AnalysisCode.AllowOvertype)
					{
                        SetMappedAnalysisCode(sageObject, mapping, propertyName, fldName, transactionValue);
					}
					else
					{
						SetAnalysisProperty(sageObject, propertyName, transactionValue);
					}
				}
			}
		}


        private void SetMappedAnalysisCode(IAnalysisCodedEntity sageObject, AnalysisCodeMapping mapping, string propertyName, string friendlyFldName, string transactionValue)
        {
            foreach (AnalysisCodeValue validValue in mapping.AnalysisCode.Values)
            {
                // An empty value passes on the first iteration, so it is written only when the
                // code has at least one defined value; a non-empty value must equal a defined
                // value exactly, using a case-sensitive string compare.
                if (validValue.Value == transactionValue || string.IsNullOrEmpty(transactionValue))
                {
                    SetAnalysisProperty(sageObject, propertyName, transactionValue);
                    return;
                }
            }
            // Reached when no defined value matched; the message names the friendly field and the
            // rejected value.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, friendlyFldName, transactionValue));
        }

        private static void SetAnalysisProperty(IAnalysisCodedEntity sageObject, string propertyName, string transactionValue) {
			sageObject.SetAnalysisValueByPropertyName(propertyName, transactionValue);
            sageObject.SetAnalysisValueByPropertyName(propertyName, transactionValue);
        }



	}
}
