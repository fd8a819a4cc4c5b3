/*
 * Builds the XPath namespace manager that SDataIterator uses to resolve the atom, sdata,
 * opensearch and http prefixes in its SData feed queries. Each prefix and URI is parsed out of a
 * declaration-style string.
 */
using System.Xml;
using System.Xml.XPath;

namespace Pelrobex.Connectors.SageCRM
{
	class SDataNamespaceManager
	{
		private const string XML_NS_ATOM_DEF_NS = "xmlns:atom=http://www.w3.org/2005/Atom";
		private const string XML_NS_SDATA = "xmlns:sdata=http://schemas.sage.com/sdata/2008/1";
		private const string XML_NS_OPENSEARCH = "xmlns:opensearch=http://a9.com/-/spec/opensearch/1.1/";
		private const string XML_NS_HTTP_SAGE = "xmlns:http=http://schemas.sage.com/sdata/http/2008/1";

		private static readonly string[] _namespaces = 
			new string[] { XML_NS_ATOM_DEF_NS,  XML_NS_SDATA, XML_NS_OPENSEARCH, XML_NS_HTTP_SAGE };

		public static XmlNamespaceManager Create()
		{
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(new NameTable());

			for (int i=0; i<_namespaces.Length; i++)
			{
				string uri = _namespaces[i];
				int split = uri.IndexOf('=');
				// Skips the five characters of "xmlns" and takes everything up to '='. For the
				// atom entry, split is 10, which gives ":atom"; the colon is removed below.
				string prefix = uri.Substring(5, split-4-1);
				if (prefix.Length > 0 && prefix[0] == ':')
				{
					prefix = prefix.Substring(1);
				}

				string nameSpace = uri.Substring(split+1);
				namespaceManager.AddNamespace(prefix, nameSpace);
			}

			return namespaceManager;
		}
	}
}
