/*
 * Exercises JSON path handling over Newtonsoft.Json tokens. GetToken resolves a path against a
 * container, and Parse turns a path into step definitions. GenerateNodeTemplate, InsertNode and
 * MergeNodeTokenPath build a document from those steps.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Pelrobex.Utils.Xml;
using Xunit;

namespace Xml.Tests
{
    // The JSON reader, writer, lookups and paging read and build documents along JSON paths.
    public class JSONPathTests
    {
        /// <summary>
        /// Both orders are open, with totals 10.5 and 20, so only a combined predicate tells them
        /// apart.
        /// </summary>
        private static readonly JObject Orders = JObject.Parse(
            "{\"name\":\"ACME\",\"orders\":[{\"id\":1,\"status\":\"open\",\"total\":10.5},{\"id\":2,\"status\":\"open\",\"total\":20}]}");

        [Fact]
        public void PredicatesSelectTheMatchingElement()
        {
            // Status matches both orders; total=20 narrows the match to id 2.
            JProperty id = JSONParser.GetToken(Orders, "/orders[status='open' and total=20]/id") as JProperty;
            Assert.Equal(2L, JSONHelper.ValueFromProperty(id));

            // Index 1 gives id 1, so indexes count from one.
            Assert.Equal(1L, JSONHelper.ValueFromProperty(JSONParser.GetToken(Orders, "orders[1]/id") as JProperty));
            // No order has another status, so the lookup yields null.
            Assert.Null(JSONParser.GetToken(Orders, "orders[status!='open']"));
        }

        [Fact]
        public void ParentStepClimbsToTheEnclosingProperty()
        {
            JContainer order = JSONParser.GetToken(Orders, "orders[2]");

            // Two parent steps lead from the second order back to the object that holds name.
            Assert.Equal("ACME", JSONHelper.ValueFromProperty(JSONParser.GetToken(order, "../../name") as JProperty));
        }

        [Fact]
        public void AnonymousArrayStepIsMarked()
        {
            List<JSONNodeDefinition> steps = new JSONParser().Parse("/data/'line items'[]");

            // A leading slash yields an empty first step, and the quoted name keeps its space.
            Assert.Equal(new[] { "", "data", "line items" }, steps.ConvertAll(step => step.Name));
            // Empty brackets mark the step as both a predicate and an anonymous predicate.
            Assert.True(steps[2].IsPredicate && steps[2].IsAnonymousPredicate);
        }

        [Fact]
        public void MalformedPathsAreRefused()
        {
            JSONParser parser = new JSONParser();

            // An empty comparison value, an unclosed quote and a trailing slash each throw.
            Assert.Throws<JSONPathParseException>(() => parser.Parse("orders[status=]"));
            Assert.Throws<JSONPathParseException>(() => parser.Parse("orders['open"));
            Assert.Throws<JSONPathParseException>(() => parser.Parse("orders/"));
        }

        [Fact]
        public void WriterBuildsNestedRecordsAlongTheirPaths()
        {
            JSONParser parser = new JSONParser();
            JToken document = JSONHelper.GenerateNodeTemplate(parser.Parse("/data"));
            JContainer insertPoint = JSONParser.GetToken((JContainer)document, "/data");

            List<JSONNodeDefinition> recordPath = parser.Parse("orders");
            // As a predicate step, orders becomes an array in the output, as the expected JSON
            // shows.
            recordPath[0].IsPredicate = true;
            JContainer template = (JContainer)JSONHelper.GenerateNodeTemplate(recordPath);
            JContainer records = template;
            while (records.First != null) records = (JContainer)records.First;
            JSONHelper.InsertNode(insertPoint, template, MergeNodeAction.CreateNewOnAllLevels, false);

            JObject order = new JObject();
            JSONHelper.InsertNode(records, order, MergeNodeAction.CreateNewOnAllLevels, false);
            // The merge returns the address property; its value is the container that city goes
            // into.
            JToken address = ((JProperty)JSONHelper.MergeNodeTokenPath(order, parser.Parse("address"), MergeNodeAction.CreateNewOnAllLevels)).Value;
            JSONHelper.InsertNode((JContainer)address, new JProperty("city", "Leeds"), MergeNodeAction.CreateNewOnAllLevels, false);

            Assert.Equal("{\"data\":{\"orders\":[{\"address\":{\"city\":\"Leeds\"}}]}}", document.ToString(Newtonsoft.Json.Formatting.None));
            // A second city under the same address throws rather than replacing Leeds.
            Assert.Throws<System.InvalidOperationException>(() =>
                JSONHelper.InsertNode((JContainer)address, new JProperty("city", "York"), MergeNodeAction.CreateNewOnAllLevels, false));
        }
    }
}
