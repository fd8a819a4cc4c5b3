using System;
using System.Xml;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Determines which XML namespaces the connector supports.
    /// Also maps namespace prefixes to the namespace resolution functions
    /// which will be used when running an XPath query against an XML document.
    /// </summary>
    internal class SDataNamespaceManager
    {
        #region Constants

        private const string XML_NS_ATOM_DEF_NS = "xmlns:atom=http://www.w3.org/2005/Atom";
        private const string XML_NS_SDATA = "xmlns:sdata=http://schemas.sage.com/sdata/2008/1";
        private const string XML_NS_OPENSEARCH = "xmlns:opensearch=http://a9.com/-/spec/opensearch/1.1/";
        private const string XML_NS_HTTP_SAGE = "xmlns:http=http://schemas.sage.com/sdata/http/2008/1";

        #endregion Constants

        #region Public Methods

        /// <summary>
        /// Creates a register of namespaces against namespace prefixes the application
        /// uses.
        /// </summary>
        /// <returns>an <see cref="XmlNamespaceManager"/> containing all the supported namespaces</returns>
        public static XmlNamespaceManager Create()
        {
            // A new manager is built on every call. Callers get their own instance, and the
            // prefixes used in XPath queries must match these four.
            String[] namespaces = new String[] { XML_NS_ATOM_DEF_NS, XML_NS_SDATA, XML_NS_OPENSEARCH, XML_NS_HTTP_SAGE };
            XmlNamespaceManager manager = new XmlNamespaceManager(new NameTable());

            for (int i = 0; i < namespaces.Length; i++)
            {
                String namespaceDef = namespaces[i];
                int equalsIndex = namespaceDef.IndexOf('=');
                // Each entry has the form "xmlns:prefix=uri". Taking the text from index 5 up to
                // the '=' gives the prefix. For example, "xmlns:atom=..." yields "atom". A leading
                // ':' is removed in case the text is misaligned.
                string prefix = namespaceDef.Substring(5, equalsIndex - 4 - 1);
                if (prefix.Length > 0 && prefix[0] == ':')
                    prefix = prefix.Substring(1);

                // Everything after the first '=' is the namespace URI, so a URI that contains '='
                // is kept whole.
                string defaultNamespace = namespaceDef.Substring(equalsIndex + 1);
                manager.AddNamespace(prefix, defaultNamespace);
            }

            return manager;
        }

        #endregion Public Methods
    }
}
