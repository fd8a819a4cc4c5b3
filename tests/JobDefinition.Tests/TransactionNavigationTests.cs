/*
 * Checks reading and searching the transactions a TransactionFactory keeps in its XML data, for a
 * reader whose Order records hold Line records. AddOrder builds each order and inserts its lines
 * under it, so the data nests. One test deletes the current record while iterating and expects the
 * loop to go on with the next; the other searches on Line and expects only the Orders holding a
 * match.
 */
using System.Collections.Generic;
using System.Xml;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Xunit;

namespace JobDefinition.Tests
{
    /// <summary>Reading, deleting and searching the transactions of a transform's data.</summary>
    public class TransactionNavigationTests
    {
        /// <summary>A job whose reader has Order records, each holding Line records.</summary>
        private static TransformDefinition OrderReader(string jobId)
        {
            // Each test uses its own job id.
            var job = new Pelrobex.JobDefinition.JobDefinition { JobId = jobId };
            TransformDefinition reader = job.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.CreateTransformRecord("Order").CreateField("OrderNo").Type = IntManFieldTypeEnum.eString;
            // Line is created as a child of Order, which lets an order transaction hold line
            // transactions.
            reader.CreateTransformRecord("Line", "Order").CreateField("Item").Type = IntManFieldTypeEnum.eString;
            return reader;
        }

        private static Transaction AddOrder(TransactionFactory factory, string orderNo, params string[] items)
        {
            TransformDefinition tfmDef = factory.TransformDefinition;
            // The transaction is built from the record definition and filled before it is
            // inserted.
            Transaction order = factory.CreateNewTransaction(tfmDef.RecordDefById("Order"));
            order.SetFieldValue("OrderNo", orderNo);
            // Orders go into the factory's data root; lines below go into their order, not into
            // the root.
            TransactionFactory.InsertTransaction(factory.Data, order);
            foreach (string item in items)
            {
                Transaction line = factory.CreateNewTransaction(tfmDef.RecordDefById("Line"));
                line.SetFieldValue("Item", item);
                TransactionFactory.InsertTransaction(order, line);
            }
            return order;
        }

        [Fact]
        public void DeletingARecordWhileReadingGoesOnWithTheNextRecord()
        {
            var factory = new TransactionFactory(OrderReader("NAVDELETE"));
            foreach (string orderNo in new[] { "O1", "O2", "O3", "O4" })
                AddOrder(factory, orderNo);

            // The iterator walks the orders already inserted into the factory's data.
            TransactionIterator iterator = factory.CreateTransactionIterator();
            var visited = new List<string>();
            while (iterator.Read())
            {
                string orderNo = (string)iterator.Item().GetValue("OrderNo");
                visited.Add(orderNo);
                // O2 is deleted while it is the current record.
                if (orderNo == "O2")
                    iterator.Delete();
            }

            // All four orders are visited, so the delete did not make the iterator skip O3.
            Assert.Equal(new[] { "O1", "O2", "O3", "O4" }, visited);
            // The XPath counts records one level below DATA's children; four orders less the
            // deleted O2 leaves three.
            Assert.Equal(3, factory.Data.SelectNodes("/DATA/*/RECORD").Count);
        }

        [Fact]
        public void SearchOnAChildRecordSelectsTheOrdersHoldingAMatchingLine()
        {
            var factory = new TransactionFactory(OrderReader("NAVSEARCH"));
            AddOrder(factory, "O1", "Widget", "Bolt");
            AddOrder(factory, "O2", "Nut");
            AddOrder(factory, "O3", "Bolt");

            TransactionSelector selector = factory.CreateTransactionSelector();
            // The selector returns Order transactions while the search below applies to their Line
            // children.
            selector.ReturnTransaction = "Order";
            // Bolt appears in O1 and O3; O2 holds only Nut.
            selector.AddSearch("Line", "Item = 'Bolt'");
            // Open comes after the return type and search are set and before the first Read.
            selector.Open();

            var found = new List<string>();
            while (selector.Read())
                found.Add((string)selector.Item.GetValue("OrderNo"));
            // Matches come back in insertion order.
            Assert.Equal(new[] { "O1", "O3" }, found);
        }
    }
}
