/*
 * Checks GlobalResources names used in job definition and configuration XML. Names looked up as
 * siblings must be valid XML names and distinct within their group. The job definition version
 * values must be present, non-empty and unique. An option written with the option element and
 * attribute names must be found again by an XPath built from those same names.
 */
using System.Linq;
using System.Xml;
using Pelrobex.Resources;
using Xunit;

namespace Resources.Tests
{
    public class JobDefinitionNamesTests
    {
        [Fact]
        public void JobDefinitionSectionsAndVersionsCanBeToldApart()
        {
            // The job reader finds each section by its element name among its siblings (root, TRANSFORM, RECORD).
            string[][] siblings =
            {
                new[] { GlobalResources.XML_OPTIONS_NODE, GlobalResources.XML_TRANSFORMS_PARENT, GlobalResources.XML_REPORT_GROUP_OUTER_NODE },
                new[] { GlobalResources.XML_AUDIT_OUTER_NODE, GlobalResources.XML_OPTIONS_NODE, GlobalResources.XML_IOCTRL_OUTER_NODE,
                        GlobalResources.XML_WORKFLOW_NODE, GlobalResources.XML_TRANSFORM_SPECIFIC_NODE },
                new[] { GlobalResources.XML_NODE_FLD_HDR, GlobalResources.XML_NODE_TFM_AGG_CALC_REC },
            };
            foreach (string[] names in siblings)
            {
                // VerifyName throws an XmlException for a name that cannot be used as an element
                // name.
                Assert.All(names, name => XmlConvert.VerifyName(name));
                Assert.Equal(names.Length, names.Distinct().Count());
            }

            // JobDefinitionUpdater keys an OrderedDictionary by these versions: a repeat would throw.
            string[] versions = typeof(GlobalResources).GetProperties()
                .Where(p => p.Name.StartsWith("XML_JOB_DEF_VERSION_") && p.Name != "XML_JOB_DEF_VERSION_ATTR" && p.Name != "XML_JOB_DEF_VERSION_CURRENT_VAL")
                .Select(p => (string)p.GetValue(null)).ToArray();
            Assert.Equal(43, versions.Length);
            Assert.All(versions, v => Assert.False(string.IsNullOrEmpty(v)));
            Assert.Equal(versions.Length, versions.Distinct().Count());
        }

        [Fact]
        public void ConfigurationOptionIsFoundByTheXPathTheProvidersBuild()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<CONFIG/>");
            XmlElement options = doc.CreateElement(GlobalResources.XML_OPTIONS_NODE);
            XmlElement option = doc.CreateElement(GlobalResources.XML_OPTION_NODE);
            option.SetAttribute(GlobalResources.XML_OPTION_NAME_ATTR, GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT);
            option.SetAttribute(GlobalResources.XML_OPTION_VALUE_ATTR, "connection");
            doc.DocumentElement.AppendChild(options).AppendChild(option);

            // The path is built as /CONFIG/options-node/option-node[@name-attr='option-name'],
            // with each part taken from GlobalResources, so it matches the element written above.
            XmlNode node = doc.SelectSingleNode("/CONFIG/" + GlobalResources.XML_OPTIONS_NODE + "/" + GlobalResources.XML_OPTION_NODE +
                "[@" + GlobalResources.XML_OPTION_NAME_ATTR + "='" + GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT + "']");

            Assert.Equal("connection", node.Attributes.GetNamedItem(GlobalResources.XML_OPTION_VALUE_ATTR).Value);
        }
    }
}
