/*
 * Reads and writes batch tracking attributes through the Sage stock objects. AttributesInUse walks
 * every product group batch attribute and returns the titles flagged as in use, each once, in
 * sorted order. SetBatchAttributes builds a batch attribute coordinator for the traceable item
 * behind one adjustment item. It copies into each attribute the transaction field whose name
 * equals the attribute's title, then calls Update on the coordinator.
 */
using Pelrobex.Data.Transform.InteropThunk;
using Sage.Accounting.Stock;
using Sage.ObjectStore;
using System.Collections.Generic;

namespace Pelrobex.Connectors45.Sage200
{
    internal class BatchAttributeAssistant
    {

        /// <summary>
        /// Return a list of the batch tracking properties that are in use
        /// </summary>
        /// <returns>list of all batch tracking properties in use</returns>
        public static List<string> AttributesInUse()
        {
            List<string> attributesInUse = new List<string>();
            foreach (ProductGroupBatchAttribute attribute in new ProductGroupBatchAttributes())
            {
                string title = attribute.Title;
                // Several product groups can share a title, so it is added only once: two in-use
                // attributes both titled "Colour" give one entry.
                if (attribute.IsInUse && !attributesInUse.Contains(title))
                {
                    attributesInUse.Add(title);
                }
            }
            // Sorting gives callers the titles in alphabetical order, whatever order the
            // attributes were enumerated in.
            attributesInUse.Sort();
            return attributesInUse;
        }

        public static void SetBatchAttributes(TraceableAdjustmentItem traceableAdjustmentItem, 
            Transaction traceableTransaction)
        {
            TraceableItem traceableItem = traceableAdjustmentItem.TraceableItemObject;
            StockItem stockItem = traceableItem.StockItem;
            bool detailTracking = traceableItem.DetailTracking;
            STKTraceItemBatchAttributeCoordinator batchCoordinator = 
                new STKTraceItemBatchAttributeCoordinator(stockItem, traceableItem.TraceableItem,
                traceableItem.IdentificationNo, detailTracking);
            foreach (STKTraceItemBatchAttribute attribute in batchCoordinator.STKTraceItemBatchAttributes)
            {
                string title = attribute.Title;
                // An attribute with no matching field, or whose field is not set, keeps its
                // current value.
                if (traceableTransaction.HasField(title) && traceableTransaction.IsFieldSet(title))
                {
                    attribute.Value = traceableTransaction.GetFieldValues<string>(title);
                }
            }
            // Update runs once, after every matching attribute has been assigned.
            batchCoordinator.Update();
        }
    }
}
