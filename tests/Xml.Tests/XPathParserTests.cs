/*
 * Exercises XPathParser, which turns a restricted XPath subset into node definitions and writes
 * them back. Prefixes are resolved through XmlNSManager, from namespaces added explicitly or read
 * from a loaded document's root.
 */
using System.Collections.Generic;
using System.Xml;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using Xunit;

namespace Xml.Tests
{
    // The XML readers, writers and lookups turn configured paths into node definitions through
    // XPathParser, with the namespaces declared in the job or found on the document's root.
    public class XPathParserTests
    {
        /// <summary>
        /// Binds prefix o to urn:orders on an empty helper, outside any document.
        /// </summary>
        private static XmlNSManager OrdersNamespace()
        {
            XmlNSManager namespaces = new XmlNSManager(new XmlHelper(), false);
            namespaces.AddNamespace("o=urn:orders");
            return namespaces;
        }

        [Fact]
        public void NamespacedStepsTakeTheirNamespace()
        {
            // The leading slash yields no extra step here; the path gives exactly two steps.
            List<XmlNodeDefinition> steps = new XPathParser().Parse("/o:Orders/o:Order", OrdersNamespace());

            Assert.Equal(2, steps.Count);
            Assert.Equal("Order", steps[1].WriteName);
            Assert.Equal("o", steps[1].Prefix);
            Assert.Equal("urn:orders", steps[1].Namespace.NamespaceURI);
            // WriteName drops the prefix, while SelectName keeps it for selection.
            Assert.Equal("o:Order", steps[1].SelectName);
        }

        [Fact]
        public void AttributePredicateKeepsItsLiteral()
        {
            List<XmlNodeDefinition> steps = new XPathParser().Parse("Order[@type='web']/Line");

            Assert.Equal("type", steps[0].AttributeName);
            Assert.Equal("web", steps[0].AttributeValue);
            // The first step's selectable form keeps its predicate literal; the step without a
            // predicate is just its name.
            Assert.Equal("Order[@type='web']", steps[0].SelectableXPath);
            Assert.Equal("Line", steps[1].SelectableXPath);
        }

        [Fact]
        public void PathsOutsideTheSubsetAreRefused()
        {
            XPathParser parser = new XPathParser();

            // Refused inputs: an unclosed predicate, a descendant axis, an element predicate, and
            // a prefix the manager does not declare.
            Assert.Throws<XPathParseException>(() => parser.Parse("Order[@type='web'"));
            Assert.Throws<XPathParseException>(() => parser.Parse("Orders//Order"));
            Assert.Throws<XPathParseException>(() => parser.Parse("Order[Line]"));
            Assert.Throws<XPathParseException>(() => parser.Parse("x:Order", OrdersNamespace()));
        }

        [Fact]
        public void BlankPathIsRefusedAsAParseError()
        {
            // A whitespace-only path fails as a parse error, like any other refused path.
            Assert.Throws<XPathParseException>(() => new XPathParser().Parse(" "));
        }

        [Fact]
        public void NodeDefinitionsRoundTripToTheirXPath()
        {
            XmlNSManager namespaces = OrdersNamespace();
            string path = "o:Orders/o:Order[@o:id='7']/o:Line";

            // Writing the parsed steps back gives the same text, and parsing that again gives it
            // once more.
            string written = XPathParser.NamespaceNodeDefCollectionToXPath(new XPathParser().Parse(path, namespaces));

            Assert.Equal(path, written);
            Assert.Equal(written, XPathParser.NamespaceNodeDefCollectionToXPath(new XPathParser().Parse(written, namespaces)));
        }

        [Fact]
        public void DocumentsDefaultNamespaceSelectsThroughItsPrefix()
        {
            XmlHelper document = XmlHelper.LoadXml("<Orders xmlns=\"urn:orders\"><Order id=\"1\"/><Order id=\"2\"/></Orders>", false);
            // Built from a document whose root has a default namespace, the manager exposes it
            // under prefix def.
            XmlNSManager namespaces = new XmlNSManager(document, true);
            document.NamespaceManager = namespaces.XmlNamespaceManager;

            string path = XPathParser.NamespaceNodeDefCollectionToXPath(new XPathParser().Parse("def:Orders/def:Order[@id='2']", namespaces));

            // The written path has no leading slash, so one is added to select from the root.
            Assert.Equal("2", document.GetNode("/" + path).Attributes["id"].Value);
        }

        [Fact]
        public void AddedNamespaceIsDeclaredOnTheRootElement()
        {
            XmlHelper bare = XmlHelper.LoadXml("<Orders/>", false);
            // With a root already present, the added namespace is declared on it as xmlns:o.
            new XmlNSManager(bare, false).AddNamespace("o=urn:orders");
            Assert.Equal("urn:orders", bare.XmlDocument.DocumentElement.GetAttribute("xmlns:o"));

            XmlHelper built = new XmlHelper();
            new XmlNSManager(built, false).AddNamespace("o=urn:orders");
            // With no root yet, the declaration reaches the root element appended later, even when
            // a comment comes first.
            built.XmlDocument.AppendChild(built.XmlDocument.CreateComment("orders"));
            built.XmlDocument.AppendChild(built.XmlDocument.CreateElement("Orders"));
            Assert.Equal("urn:orders", built.XmlDocument.DocumentElement.GetAttribute("xmlns:o"));
        }
    }
}
