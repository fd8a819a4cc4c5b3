using System;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

using Pelrobex.Resources;

namespace Pelrobex.Utils.Xml
{
    /// <summary>
    /// Keeps a list of namespaces alongside an XmlNamespaceManager, and writes their xmlns
    /// declarations onto the document's root element whenever one is inserted.
    /// </summary>
    public class XmlNSManager
    {
        #region constructor
        public XmlNSManager(XmlHelper xmlHelper, bool parseDocumentNamespaces)
        {
            _xmlHelper = xmlHelper;

            _namespaces = new List<XmlNS>();
            _namespaceMgr = new XmlNamespaceManager(_xmlHelper.XmlDocument.NameTable);

            // just before the insert occurs attach an event to write the declarations into the 
            // root noce.
            _xmlHelper.XmlDocument.NodeInserting += new XmlNodeChangedEventHandler(XmlDocument_NodeInserting);

            _xmlHelper.XmlDocument.NodeRemoved += new XmlNodeChangedEventHandler(XmlDocument_NodeRemoved);

            if (parseDocumentNamespaces)
            {
                ParseDocumentNamespaces();
            }
        }

        /// <summary>
        /// Copies every prefix/URI pair from another manager into a new manager that starts empty;
        /// the new document itself is not scanned.
        /// </summary>
        public XmlNSManager(XmlHelper xmlHelper, XmlNSManager sourceManager) 
            : this(xmlHelper, false)
        {
            InitialiseNamespaces(sourceManager.XmlNamespaceManager);
        }
        #endregion

        #region event handlers
        /// <summary>
        /// A removal counts only when the node came straight off the document; processing
        /// instructions and the XML declaration leave the handler alone.
        /// </summary>
        private void XmlDocument_NodeRemoved(object sender, XmlNodeChangedEventArgs e)
        {
            // we've removed a node from the document directly rather that via the document append function
            if (e.OldParent is XmlDocument &&
                !(e.Node is XmlProcessingInstruction) &&
                !(e.Node is XmlDeclaration))
            {
                // Once the root element is removed, re-arm the inserting handler so the next root
                // to arrive also gets the declarations written onto it.
                _xmlHelper.XmlDocument.NodeInserting += new XmlNodeChangedEventHandler(XmlDocument_NodeInserting);
            }
        }

        private void XmlDocument_NodeInserting(object sender, XmlNodeChangedEventArgs e)
        {
            // write in the declarations if we're inserting directly into the root
            // note we need to also ignore the declaration itself
            if (e.NewParent is XmlDocument &&
                !(e.Node is XmlProcessingInstruction) &&
                !(e.Node is XmlDeclaration) &&
                !(e.Node is XmlWhitespace) &&
                e.Node is XmlElement)
            {
                foreach (XmlNS ns in _namespaces)
                {
                    // Passing force writes every declaration, even one whose URI matches the new
                    // root's own namespace.
                    AddNamespaceWriteDeclaration(ns, e.Node, true);
                }

                // After the declarations are written, the handler detaches itself, so later
                // inserts at document level don't write them again.
                _xmlHelper.XmlDocument.NodeInserting -= new XmlNodeChangedEventHandler(XmlDocument_NodeInserting);
            }
        }
        #endregion

        #region properties
        public XmlNamespaceManager XmlNamespaceManager
        {
            get { return _namespaceMgr; }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Will return true if a namespace is known by a supplied prefix.
        /// </summary>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public bool HasNamespaceByPrefix(string prefix)
        {
            ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(prefix), XmlRsrc.NS_MGR_PREFIX_EMPTY_EXCEPTION);

            // A prefix that isn't found raises ArgumentException inside NamespaceByPrefix, and
            // that exception becomes false here; an empty prefix still throws before the try.
            try
            {
                return NamespaceByPrefix(prefix) != null;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns an XmlNS instance, for a nominated prefix. An exception is raised if the prefix cannot be found.
        /// </summary>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public XmlNS NamespaceByPrefix(string prefix)
        {
            ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(prefix), XmlRsrc.NS_MGR_PREFIX_EMPTY_EXCEPTION);

            foreach (XmlNS ns in _namespaces)
            {
                if (ns.SelectPrefix == prefix) return ns;
            }

            // Unknown prefixes throw instead of returning null, so callers who only want to test
            // for one should use HasNamespaceByPrefix.
            throw new ArgumentException(XmlRsrc.NS_MGR_INVALID_PREFIX, prefix);
        }

        /// <summary>
        /// Adds an XmlNS to the XML Document (including adding the declaration)
        /// </summary>
        /// <param name="namespaceURI"></param>
        /// <returns></returns>
        public XmlNS AddNamespace(string namespaceURI)
        {
            XmlNS ns = null;

            // getting the namespace first will resolve any default namespace declarations to a valid
            // namespacing
            var tempNs = XmlNS.Parse(namespaceURI);
            var tempNsURI = tempNs.NamespaceURI;

            // A declaration whose URI resolves empty adds nothing and returns null.
            if (!string.IsNullOrEmpty(tempNsURI))
            {
                // Namespaces are de-duplicated by URI, not by prefix; a second prefix for an
                // already known URI returns the existing entry.
                ns = GetNamespace(tempNsURI);

                if (ns == null)
                {
                    // Order matters: register in the list, then in the lookup table, then write
                    // the attribute onto the root.
                    ns = AddNamespaceDeclaration(namespaceURI);
                    AddNamespaceIntoNamespaceTable(ns);
                    AddNamespaceWriteDeclaration(ns);
                }
            }

            return ns;
        }

        /// <summary>
        /// Adds the declaration to the list of namespaces, but allows the declaration
        /// to be added directly to the declared element. 
        /// </summary>
        /// <param name="namespaceURI"></param>
        /// <returns></returns>
        public XmlNS AddNamespaceDeclaration(string namespaceURI)
        {
            XmlNS ns = XmlNS.Parse(namespaceURI);

            _namespaces.Add(ns);

            return ns;
        }
        #endregion

        #region private methods
        private XmlNS GetNamespace(string namespaceURI)
        {
            foreach (XmlNS ns in _namespaces)
            {
                if (ns.NamespaceURI == namespaceURI) return ns;
            }

            return null;
        }

        private void InitialiseNamespaces(XmlNamespaceManager sourceManager)
        {
            foreach (string prefix in sourceManager)
            {
                // remove any default namespaces that don't come out during the iteration... gotta love the .NET guys!
                string tempPrefix = prefix.Trim();
                string namespaceValue = sourceManager.LookupNamespace(tempPrefix).Trim();
                // The reserved xml and xmlns prefixes, and prefixes that map to empty URIs, are
                // never copied.
                if (!string.IsNullOrEmpty(namespaceValue) && tempPrefix != "xml" && tempPrefix != "xmlns")
                {
                    AddNamespace(XmlNS.CreateNamespaceDeclaration(prefix, namespaceValue));
                }
            }
        }
        private void AddNamespaceWriteDeclaration(XmlNS namespc)
        {
            // find the first child node that is an element; that is the root node
            XmlNode node = _xmlHelper.GetNode(GlobalResources.XML_XPATH_SEPARATOR);
            // Starts at index 0, so the first child of the node matched by the separator path may
            // be taken as the root.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode nodeTest = node.ChildNodes[i];

                if (nodeTest.NodeType == XmlNodeType.Element)
                {
                    AddNamespaceWriteDeclaration(namespc, nodeTest, false);
                    return;
                }


            }
        }

        private void AddNamespaceWriteDeclaration(XmlNS namespc, XmlNode rootNode, bool force)
        {
            // if we get pass this if() statement we know that we have a value to write
            if (rootNode.NamespaceURI != namespc.NamespaceURI || force)
            {
                AttributeHelper attrHelper = new AttributeHelper(rootNode, _namespaceMgr);
                
                string writeDeclaration = namespc.WriteNamespace;
                
                if (!string.IsNullOrEmpty(writeDeclaration))
                {
                    // A named prefix becomes prefix-qualified, for example "ns1" becomes
                    // XML_NAMESPACE_PREFIX + ":ns1"; an empty one gives the bare default
                    // declaration.
                    writeDeclaration = GlobalResources.XML_NAMESPACE_PREFIX + ":" + writeDeclaration;
                }
                else
                {
                    writeDeclaration = GlobalResources.XML_NAMESPACE_PREFIX;
                }

                attrHelper.SetAttribute(writeDeclaration, namespc.NamespaceURI);
            }
        }

        private void AddNamespaceIntoNamespaceTable(XmlNS namespc)
        {
            _namespaceMgr.AddNamespace(namespc.SelectPrefix, namespc.NamespaceURI);
        }

        private void ParseDocumentNamespaces()
        {
            XmlNode rootNode = _xmlHelper.XmlDocument.DocumentElement;
            // A document with no root element gets nothing parsed.
            if (rootNode == null) return;

            AttributeHelper attrHelper = new AttributeHelper(rootNode);
            for (int i = 0; i < attrHelper.Count(); i++)
            {
                string currentAttrName = attrHelper.AttributeNameById(i);
                string currentAttrValue = attrHelper.AttributeById(i);

                // Every root attribute is handed on as if it were a namespace declaration;
                // AddNamespace drops the ones whose URI resolves empty.
                string prefix = XmlNS.GetNamespacePrefixFromAttributeDeclaration(currentAttrName);
                string nsName = XmlNS.CreateNamespaceDeclaration(prefix, currentAttrValue);
                
                AddNamespace(nsName);
            }
        }
        #endregion

        #region member fields
        private XmlHelper _xmlHelper;
        private List<XmlNS> _namespaces;
        private XmlNamespaceManager _namespaceMgr;
        #endregion
    }
}
