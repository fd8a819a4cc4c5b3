using System;
using Sage.Accounting.Stock;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// Copies batch attribute values, matched by attribute title, from a transaction onto a
	/// traceable item.
	/// </summary>
	class BatchAttributeAssistant
	{
		/// <summary>
		/// Sets the Batch Attribute. Needs to be called after any fields that the trace item
		/// is dependent upon have been set otherwise exception.
		/// </summary>
		public static void SetBatchAttributes(TraceableAdjustmentItem traceableAdjustmentItem, Transaction traceableTransaction)
		{
			TraceableItem traceableItem = traceableAdjustmentItem.TraceableItemObject;

			STKTraceItemBatchAttributeCoordinator traceItemBatchAttributeCoordinator = new STKTraceItemBatchAttributeCoordinator(traceableItem.StockItem, traceableItem.TraceableItem, traceableItem.IdentificationNo, false);
			foreach (STKTraceItemBatchAttribute attribute in traceItemBatchAttributeCoordinator.STKTraceItemBatchAttributes)
			{
				string attributeName = attribute.Title;
				// Only attributes whose title is both present and set in the transaction are
				// changed; the rest keep their values.
				if (traceableTransaction.HasField(attributeName) && traceableTransaction.IsFieldSet(attributeName))
				{
					attribute.Value = traceableTransaction.GetValue<string>(attributeName);
				}
			}
		    // Saves all attributes together after every value is assigned.
		    traceItemBatchAttributeCoordinator.Update();
		}
	}
}
