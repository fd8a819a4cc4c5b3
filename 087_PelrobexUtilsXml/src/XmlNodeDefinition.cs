/*
 * Describes an XML element, optionally namespace-qualified and filtered by an attribute, and
 * builds the XPath expression that selects it. SelectName and AttributeSelectName pass their names
 * through XmlNS.NamespaceXPath when a namespace is set. SelectableXPath joins them into an
 * attribute predicate, quoting the value through XPathLiteral.
 */
namespace Pelrobex.Utils.Xml
{
    public class XmlNodeDefinition
    {
        public string Prefix { get; set; }
        public string UnqualifiedName { get; set; }
        public string WriteName { get; set; }
        public XmlNS Namespace { get; set; }

        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
        public string AttributePrefix { get; set; }
        public XmlNS AttributeNamespace { get; set; }

        public string SelectName
        {
            get
            {
                if (Namespace != null) return Namespace.NamespaceXPath(WriteName);
                return WriteName;
            }
        }

        public string AttributeSelectName
        {
            get
            {
                if (AttributeNamespace != null) return AttributeNamespace.NamespaceXPath(AttributeName);
                return AttributeName;
            }
        }


        /// <summary>
        /// The value is inserted as an XPath string literal built by XPathLiteral.
        /// </summary>
        const string ATTRIB_WITH_VAL_XPATH_FMT = "{0}[@{1}={2}]";
        const string ATTRIB_WITHOUT_VAL_XPATH_FMT = "{0}[@{1}]";

        private static string XPathLiteral(string value)
        {
            // XPath 1.0 string literals have no escapes, so the value is wrapped in whichever
            // quote it lacks. A value containing both quote kinds is split at each apostrophe and
            // rejoined with concat, e.g. it's "x" becomes concat('it',"'",'s "x"').
            if (!value.Contains("'")) return "'" + value + "'";
            if (!value.Contains("\"")) return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        public string SelectableXPath
        {
            get
            {
                string nodeName = SelectName;
                string attribName = AttributeSelectName;
                // Without an attribute name the plain node name is returned, and AttributeValue is
                // ignored.
                if (string.IsNullOrEmpty(AttributeSelectName)) return nodeName;

                // An empty value only tests that the attribute exists, giving name[@attr].
                if (!string.IsNullOrEmpty(AttributeValue))
                    return string.Format(ATTRIB_WITH_VAL_XPATH_FMT, nodeName, attribName, XPathLiteral(AttributeValue));

                return string.Format(ATTRIB_WITHOUT_VAL_XPATH_FMT, nodeName, attribName);
            }
        }

        /// <summary>
        /// Prefix, UnqualifiedName and AttributeValue are not considered here.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(WriteName)
                && string.IsNullOrEmpty(SelectName)
                && string.IsNullOrEmpty(AttributeName);
    }
}
