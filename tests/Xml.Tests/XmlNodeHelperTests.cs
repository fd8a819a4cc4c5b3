/*
 * Checks that merging a template element chain into a document adds only the elements the document
 * lacks.
 */
using System.Xml;
using Pelrobex.Utils.Xml;
using Xunit;

namespace Xml.Tests
{
    // The XML writer and paging bodies merge generated element chains into a document.
    public class XmlNodeHelperTests
    {
        [Fact]
        public void MergeAddsOnlyTheMissingElements()
        {
            XmlDocument body = new XmlDocument();
            body.LoadXml("<request><paging><size>50</size></paging></request>");
            XmlDocument template = new XmlDocument();
            template.LoadXml("<request><paging><page/><size/></paging></request>");

            XmlNodeHelper.MergeNestedNode(body, null, template.DocumentElement, null);

            // The existing size keeps its value 50, and the missing page is appended after it.
            Assert.Equal("<request><paging><size>50</size><page /></paging></request>", body.OuterXml);
        }
    }
}
