namespace Pelrobex.Utils.Xml
{
    /// <summary>
    /// One namespace, parsed from a declaration of the form "prefix=uri", or a bare "uri" for the
    /// default namespace. The default namespace is written without a prefix, but XPath needs one to
    /// select it, so it is selected through DEFAULT_SELECT_PREFIX.
    /// </summary>
    public class XmlNS
    {
        private const char DECLARATION_SEPARATOR = '=';
        private const string DEFAULT_SELECT_PREFIX = "def";
        private const string XMLNS_ATTRIBUTE = "xmlns";

        #region properties
        /// <summary>
        /// The prefix written in the xmlns declaration; empty for the default namespace.
        /// </summary>
        public string WriteNamespace { get; private set; }

        /// <summary>
        /// The prefix XPath statements use for this namespace.
        /// </summary>
        public string SelectPrefix { get; private set; }

        public string NamespaceURI { get; private set; }
        #endregion

        #region public methods
        /// <summary>
        /// Qualifies a local name with the select prefix, e.g. "item" becomes "ns1:item".
        /// </summary>
        public string NamespaceXPath(string name)
        {
            return SelectPrefix + ":" + name;
        }

        /// <summary>
        /// Parses "prefix=uri" or "uri"; a null or empty declaration gives an empty NamespaceURI.
        /// </summary>
        public static XmlNS Parse(string namespaceDeclaration)
        {
            string declaration = (namespaceDeclaration ?? string.Empty).Trim();
            int separator = declaration.IndexOf(DECLARATION_SEPARATOR);

            if (separator < 0)
            {
                return new XmlNS { WriteNamespace = string.Empty, SelectPrefix = DEFAULT_SELECT_PREFIX, NamespaceURI = declaration };
            }

            string prefix = declaration.Substring(0, separator).Trim();

            return new XmlNS
            {
                WriteNamespace = prefix,
                SelectPrefix = string.IsNullOrEmpty(prefix) ? DEFAULT_SELECT_PREFIX : prefix,
                NamespaceURI = declaration.Substring(separator + 1).Trim()
            };
        }

        /// <summary>
        /// Builds the declaration Parse reads. An empty prefix gives the bare URI (the default
        /// namespace); a null prefix, from an attribute that declares no namespace, gives an empty
        /// declaration.
        /// </summary>
        public static string CreateNamespaceDeclaration(string prefix, string namespaceURI)
        {
            if (prefix == null) return string.Empty;
            if (prefix.Length == 0) return namespaceURI;

            return prefix + DECLARATION_SEPARATOR + namespaceURI;
        }

        /// <summary>
        /// "xmlns" gives an empty prefix, "xmlns:p" gives "p", and any other attribute name null.
        /// </summary>
        public static string GetNamespacePrefixFromAttributeDeclaration(string attributeName)
        {
            if (attributeName == XMLNS_ATTRIBUTE) return string.Empty;
            if (attributeName != null && attributeName.StartsWith(XMLNS_ATTRIBUTE + ":")) return attributeName.Substring(XMLNS_ATTRIBUTE.Length + 1);

            return null;
        }
        #endregion
    }
}
