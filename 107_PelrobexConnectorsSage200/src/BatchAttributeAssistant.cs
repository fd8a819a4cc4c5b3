/*
 * Reads Sage batch attribute definitions and fills the batch attributes of a traceable stock
 * adjustment item from a source record. Each attribute's Title is used as the field name in the
 * record. Values are assigned to each matching attribute and then saved with a single Update call
 * on the coordinator.
 */
using System.Collections.Generic;
using Sage.Accounting.Stock;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors.Sage200
{
    internal class BatchAttributeAssistant
    {
        /// <summary>
        /// Walks every product group batch attribute and keeps each in-use title once, even when
        /// several groups share it. It returns the titles sorted with the default string comparer.
        /// </summary>
        public static List<string> AttributesInUse()
        {
            List<string> attributesInUse = new List<string>();
            foreach (ProductGroupBatchAttribute attribute in new ProductGroupBatchAttributes())
            {
                if (attribute.IsInUse && !attributesInUse.Contains(attribute.Title))
                {
                    attributesInUse.Add(attribute.Title);
                }
            }
            attributesInUse.Sort();
            return attributesInUse;
        }

        /// <summary>
        /// Set Batch Attributes from Traceable Transaction, possibly matching Field names.
        /// </summary>
        /// <param name="traceableAdjustmentItem">STK Insertion object (TraceableAdjustment/TraceableIssue).</param>
        /// <param name="traceableTransaction">Source Data traceable record.</param>
        public static void SetBatchAttributes(TraceableAdjustmentItem traceableAdjustmentItem, Transaction traceableTransaction)
        {
            var tli = traceableAdjustmentItem.TraceableItemObject;
            // The coordinator is built for the stock item, traceable item and identification
            // number taken from the adjustment item's traceable object.
            var batchAttributeCoordinator = new STKTraceItemBatchAttributeCoordinator(tli.StockItem, tli.TraceableItem,
                                                                                      tli.IdentificationNo, false);
            foreach (var stkTraceItemBatchAttribute in batchAttributeCoordinator.STKTraceItemBatchAttributes)
            {
                string key = stkTraceItemBatchAttribute.Title;

                // The field must both exist on the record and be set. Attributes with no matching
                // field, or an unset one, keep their current value.
                if (traceableTransaction.HasField(key) && traceableTransaction.IsFieldSet(key))
                {
                    stkTraceItemBatchAttribute.Value = traceableTransaction.GetValue<string>(key);
                    // NOTE: There is no Post()
                }
            }
            // Saves all assigned values at once; it runs even when no field matched.
            batchAttributeCoordinator.Update();
        }

    }
}
