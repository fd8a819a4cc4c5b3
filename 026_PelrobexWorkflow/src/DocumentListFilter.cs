/*
 * Removes from a list, in place, each element whose reconstructed transaction holds a different
 * value in the search field. A caller-supplied function turns each element into XML, and that XML
 * is rebuilt into a transaction with the given transform definition. Elements whose transaction
 * cannot be rebuilt are removed as well, and an empty search value leaves the list unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Represents a filter list.
    /// </summary>
	public class DocumentListFilter
    {
        /// <summary>
        /// Filters the specified list.
        /// </summary>
        /// <param name="transformDefinition">The transform definition.</param>
        /// <param name="list">The list.</param>
        /// <param name="searchFld">The search FLD.</param>
        /// <param name="searchVal">The search val.</param>
        /// <param name="docRetrieve">The doc retrieve.</param>
        public static void Filter(TransformDefinition transformDefinition, IList list, string searchFld, string searchVal, Func<object, System.Xml.XmlDocument> docRetrieve)
        {
            // A null or empty search value means no filtering, so every element is kept.
            if (String.IsNullOrEmpty(searchVal))
            {
                return;
            }

            // Indices are collected during the foreach and removed afterwards, so the enumeration
            // sees an unchanged list.
            List<int> idxRemove = new List<int>();
            int idx = 0;
            foreach (object element in list)
            {
                Transaction tr = TryReconstructTransaction(transformDefinition, docRetrieve(element));
                if (tr != null)
                {
                    // A null field value keeps the element; only a non-null value whose string
                    // differs from searchVal by exact, case-sensitive comparison marks it for
                    // removal.
                    object fldVal = tr.GetValueNullReturn(searchFld);
                    if (fldVal != null && fldVal.ToString() != searchVal)
                    {
                        idxRemove.Add(idx);
                    }
                }
                else
                {
                    // An element whose document could not be reconstructed is always dropped.
                    idxRemove.Add(idx);
                }
                idx++;
            }
            if (idxRemove.Count > 0)
            {
                // Removing from the highest index down keeps the remaining indices valid; in
                // ascending order, removing index 1 first would shift the element at index 3 to
                // index 2.
                idxRemove.Reverse();
                foreach (int i in idxRemove)
                {
                    list.RemoveAt(i);
                }
            }
        }
	
        private static Transaction TryReconstructTransaction (
                TransformDefinition transformDefinition, System.Xml.XmlDocument document)
        {
            try
            {
                return TransactionFactory.ReconstructTransaction(transformDefinition, document, WorkflowServices.ConfigurationServices);
            }
            catch (Exception)
            {
                // Any reconstruction failure becomes null, which Filter treats as a non-matching
                // element.
                return null;
            }
        }
	}
}
