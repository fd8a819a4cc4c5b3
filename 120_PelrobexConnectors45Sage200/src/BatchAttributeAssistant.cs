/*
 * Reads Sage stock batch attributes and copies batch attribute values from an import transaction
 * onto a traceable stock item. AttributesInUse collects the distinct titles of in-use product
 * group batch attributes and sorts them. SetBatchAttributes builds an attribute coordinator for
 * the item, matches each attribute to a transaction field by its title, and saves the result
 * through the coordinator's Update.
 */
using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Sage.Accounting.Stock;
using Sage.Utils;

namespace Pelrobex.Connectors45.Sage200
{
    internal class BatchAttributeAssistant
    {
        public static List<string> AttributesInUse()
        {
            var attributeList = new List<string>();
            var allProductGroupBatchAttributes = new ProductGroupBatchAttributes();
            foreach (ProductGroupBatchAttribute productGroupBatchAttribute in allProductGroupBatchAttributes)
            {
                var productAttributeTitle = productGroupBatchAttribute.Title;
                // The same title can appear in several product groups, so the Contains check keeps
                // only its first occurrence.
                if (productGroupBatchAttribute.IsInUse && !attributeList.Contains(productAttributeTitle))
                {
                    attributeList.Add(productAttributeTitle);
                }
            }

            // List.Sort uses the default string comparer, so the order follows the current
            // culture.
            attributeList.Sort();
            return attributeList;
        }

        public static void SetBatchAttributes(TraceableAdjustmentItem traceableAdjustmentItem, Transaction traceableTransaction)
        {
            var traceableItem = traceableAdjustmentItem.TraceableItemObject;
            var traceableBatchCoordinator = new STKTraceItemBatchAttributeCoordinator(
                traceableItem.StockItem,
                traceableItem.TraceableItem,
                traceableItem.IdentificationNo, 
                false);

            foreach (STKTraceItemBatchAttribute stockTraceItemBatchAttribute in traceableBatchCoordinator.STKTraceItemBatchAttributes)
            {
                var traceableFieldTitle = stockTraceItemBatchAttribute.Title;
                // An attribute is left unchanged if the transaction has no field with its title or
                // leaves that field unset.
                if (!traceableTransaction.HasField(traceableFieldTitle) || !traceableTransaction.IsFieldSet(traceableFieldTitle)) continue;

                stockTraceItemBatchAttribute.Value = traceableTransaction.GetValue<string>(traceableFieldTitle);
            }

            // Update runs even when no attribute value was changed.
            traceableBatchCoordinator.Update();
        }
    }
}
