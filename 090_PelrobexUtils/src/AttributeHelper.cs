using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Helper class for interacting with Xml attibute collections
    /// </summary>
    public class AttributeHelper : IEnumerable<string>
    {
        private const string TEMP_NODE_NAME = "ATTRIBS";
        private XmlNode _node;
        private XmlNamespaceManager _namespaceMgr;

        /// <summary>
        /// Initializes a new instance of <see cref="AttributeHelper"/> class.
        /// </summary>
        public AttributeHelper()
        {
            // Without a supplied node, a standalone node from XmlHelper holds the attributes, so
            // SetAttribute has an owner document to create them from.
            _node = new XmlHelper().GenerateNode(TEMP_NODE_NAME);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AttributeHelper"/> class.
        /// </summary>
        /// <param name="namespaceMgr">Namespace manager</param>
        public AttributeHelper(XmlNamespaceManager namespaceMgr)
        {
            _node = new XmlHelper().GenerateNode(TEMP_NODE_NAME);
            _namespaceMgr = namespaceMgr;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AttributeHelper"/> class.
        /// </summary>
        /// <param name="node">Node that contains attributes</param>
        public AttributeHelper(XmlNode node)
        {
            _node = node;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AttributeHelper"/> class.
        /// </summary>
        /// <param name="node">Node that contains attributes</param>
        /// <param name="namespaceMgr">Namespace manager</param>
        public AttributeHelper(XmlNode node, XmlNamespaceManager namespaceMgr)
        {
            _namespaceMgr = namespaceMgr;
            _node = node;
        }

        /// <summary>
        /// Change Xml node helper instance is using
        /// </summary>
        /// <param name="node">Xml node to use as base</param>
        public void SetNode(XmlNode node)
        {
            _node = node;
        }

        /// <summary>
        /// Iterates attribute collection getting attribute names
        /// </summary>
        /// <returns></returns>
        public IEnumerator<string> GetEnumerator()
        {
            // Names are snapshotted first so callers can add or remove attributes while
            // enumerating without invalidating the iteration.
            var nodeAttribs = new List<string>();
            foreach (XmlAttribute attrib in _node.Attributes)
            {
                nodeAttribs.Add(attrib.Name);
            }
            var attribCnt = nodeAttribs.Count;
            for (var i = 0; i < attribCnt; i++)
            {
                yield return nodeAttribs[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Sets an attribute's value
        /// </summary>
        /// <param name="attributeName">Attribute name</param>
        /// <param name="attributeValue">Attribute value</param>
        public void SetAttribute(string attributeName, object attributeValue)
        {
            // Null values are stored as empty strings; existing attributes are updated in place
            // rather than replaced.
            if (attributeValue == null)
                attributeValue = string.Empty;

            // If attribute already exists, set it's value and and exit
            if (_node.Attributes.GetNamedItem(attributeName) != null)
            {
                _node.Attributes.GetNamedItem(attributeName).Value = attributeValue.ToString();
                return;
            }

            XmlAttribute newAttrib = null;
            // Since there is no Namespace manager, assume prefix is part of the attribute name
            if (_namespaceMgr == null || !HasNamespace(attributeName))
            {
                newAttrib = _node.OwnerDocument.CreateAttribute(attributeName);
            }
            else
            {
                // Handle if name has string:item format
                var nsprefix = GetNamespacePrefix(attributeName);
                if (!string.IsNullOrEmpty(nsprefix))
                {
                    // If the prefix is not declared in the manager, LookupNamespace returns null
                    // and the attribute is created without a namespace URI.
                    newAttrib = _node.OwnerDocument.CreateAttribute(attributeName, _namespaceMgr.LookupNamespace(nsprefix));
                }
                else
                {
                    newAttrib = _node.OwnerDocument.CreateAttribute(attributeName);
                }
            }

            newAttrib.Value = attributeValue.ToString();
            _node.Attributes.SetNamedItem(newAttrib);
        }

        /// <summary>
        /// Gets the attribute by calling the name
        /// </summary>
        /// <param name="attributeName">The name.</param>
        /// <returns>Attribute value</returns>
        public string AttributeByName(string attributeName)
        {
            var attrib = _node.Attributes.GetNamedItem(attributeName);
            // Returns null for a missing attribute, unlike AttributeById and AttributeNameById,
            // which return an empty string when out of range.
            return attrib != null ? attrib.InnerText : null;
        }

        /// <summary>
        /// Determines whether this node has the specified attribute.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>True if attribute exists; otherwise false.</returns>
        public bool HasAttribute(string attributeName)
        {
            return _node.Attributes.GetNamedItem(attributeName) != null;
        }

        /// <summary>
        /// Gets the attribute value by index
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Attribute value</returns>
        public string AttributeById(int index)
        {
            // Only the upper bound is checked; a negative index is passed straight to the
            // collection.
            if (index < _node.Attributes.Count)
            {
                return _node.Attributes[index].Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns number of the attributes on the node
        /// </summary>
        /// <returns>Count of attributes</returns>
        public int Count()
        {
            return _node.Attributes.Count;
        }

        /// <summary>
        /// Gets the name of an attribute by index
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Attribute name</returns>
        public string AttributeNameById(int index)
        {
            if (index < _node.Attributes.Count)
            {
                return _node.Attributes[index].Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Copies all attributes in the <see cref="AttributeHelper"/> onto another Xml node
        /// </summary>
        /// <param name="destinationNode">Node to receive attribute copies</param>
        public void CopyAttributesOntoNode(XmlNode destinationNode)
        {
            // The destination helper shares this helper's namespace manager, so prefixed names
            // resolve the same way on the target node.
            var destAttribHelper = new AttributeHelper(_namespaceMgr);
            destAttribHelper.SetNode(destinationNode);

            if (_node.Attributes != null && destinationNode.Attributes != null)
            {
                foreach (XmlAttribute attribute in _node.Attributes)
                {
                    var attribName = attribute.Name;
                    var attribValue = attribute.Value;
                    destAttribHelper.SetAttribute(attribName, attribValue);
                }
            }
        }

        /// <summary>
        /// Copies from one node to another
        /// </summary>
        /// <param name="srcAttributeSet">The source atrribute set.</param>
        /// <param name="overwrite">Overwrites existing attributes on the node</param>
        public void CopyAttributesOntoNode(IDictionary<string, string> srcAttributeSet, bool overwrite)
        {
            if (_node.Attributes != null && srcAttributeSet != null)
            {
                foreach (var key in srcAttributeSet.Keys)
                {
                    var hasAttribute = HasAttribute(key);
                    // An existing attribute is replaced only when overwrite is set or its current
                    // value is empty; missing attributes are always added.
                    if (!hasAttribute || (hasAttribute && (overwrite || string.IsNullOrEmpty(AttributeByName(key)))))
                    {
                        SetAttribute(key, srcAttributeSet[key]);
                    }
                }
            }
        }

        /// <summary>
        /// Removes an attribute from the XmlNode
        /// </summary>
        /// <param name="attributeName">Attribute name</param>
        public void RemoveItem(string attributeName)
        {
            _node.Attributes.RemoveNamedItem(attributeName);
        }

        /// <summary>
        /// Compares all attributes in the collection
        /// </summary>
        /// <param name="compareTo">Collection to compare to</param>
        /// <returns>True if collections contains the same attributes</returns>
        public bool HasMatchingAttributes(AttributeHelper compareTo)
        {
            if (compareTo == null)
            {
                throw new ArgumentNullException("compareTo");
            }

            // Records the attribute being compared so the catch can tell whether the failure came
            // from a prefixed name.
            var lastAttrib = string.Empty; // Used exception checking
            try
            {
                // One-directional: attributes present only on this node are not checked, so the
                // result is true when compareTo's attributes are a subset with equal values.
                for (var count = 0; count < compareTo.Count(); count++)
                {
                    lastAttrib = compareTo.AttributeNameById(count);
                    if (AttributeByName(lastAttrib) != compareTo.AttributeByName(lastAttrib))
                        return false;
                }

                return true;
            }
            catch (XPathException)
            {
                // A namespace error on a prefixed name counts as a mismatch rather than a failure;
                // any other XPath error is rethrown.
                if (HasNamespace(lastAttrib))
                {
                    // Namespace must not be declared but defined already in the document
                    // This is acceptable so we will ignore exception
                    return false;
                }
                throw;
            }
        }

        private bool HasNamespace(string attributeName)
        {
            // A colon at position 0 does not count as a prefix, so ":x" is treated as a plain
            // name.
            return attributeName.IndexOf(':') > 0;
        }

        private string GetNamespacePrefix(string attributeName)
        {
            var colPos = attributeName.IndexOf(':');
            return colPos > 0 ? attributeName.Substring(0, colPos) : string.Empty;
        }
    }
}
