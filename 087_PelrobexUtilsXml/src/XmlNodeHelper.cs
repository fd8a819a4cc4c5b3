using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Pelrobex.Utils.Xml
{
    /// <summary>
    /// Merges a template chain of elements into a document without repeating the elements already
    /// there.
    /// </summary>
    public static class XmlNodeHelper
    {
        #region public methods
        public static void MergeNestedNode(XmlNode destination, XmlNamespaceManager destinationNamespaceManager, XmlNode source,
            XmlNamespaceManager sourceNamespaceManager, MergeNodeAction action = MergeNodeAction.InsertIfNotExists)
        {
            MergeNestedNode(destination, destinationNamespaceManager, source, sourceNamespaceManager, null, action);
        }

        /// <summary>
        /// A source with the destination's name stands for the destination, and its children are
        /// merged into it; any other source is merged as a child of the destination. An element
        /// that the destination already holds (by name, or for the level's path token by its
        /// selectable XPath) is merged into in turn; a missing one is copied in. An existing leaf
        /// stays for InsertIfNotExists and is added again for Insert. The path tokens, outermost on
        /// top, are used one a level.
        /// </summary>
        public static void MergeNestedNode(XmlNode destination, XmlNamespaceManager destinationNamespaceManager, XmlNode source,
            XmlNamespaceManager sourceNamespaceManager, Stack<XmlNodeDefinition> pathTokens, MergeNodeAction action)
        {
            if (destination.LocalName == source.LocalName && destination.NamespaceURI == source.NamespaceURI)
            {
                MergeChildren(destination, destinationNamespaceManager, source, pathTokens, action);
            }
            else
            {
                XmlNodeDefinition token = pathTokens != null && pathTokens.Count > 0 ? pathTokens.Pop() : null;
                MergeChild(destination, destinationNamespaceManager, source, token, pathTokens, action);
            }
        }
        #endregion

        #region private methods
        private static void MergeChildren(XmlNode destination, XmlNamespaceManager namespaceManager, XmlNode source,
            Stack<XmlNodeDefinition> pathTokens, MergeNodeAction action)
        {
            XmlNodeDefinition token = pathTokens != null && pathTokens.Count > 0 ? pathTokens.Pop() : null;

            foreach (XmlNode child in source.ChildNodes.Cast<XmlNode>().Where(node => node.NodeType == XmlNodeType.Element).ToList())
            {
                MergeChild(destination, namespaceManager, child, token, pathTokens, action);
            }
        }

        private static void MergeChild(XmlNode destination, XmlNamespaceManager namespaceManager, XmlNode child, XmlNodeDefinition token,
            Stack<XmlNodeDefinition> pathTokens, MergeNodeAction action)
        {
            XmlNode existing = token != null && token.WriteName == child.LocalName
                ? destination.SelectSingleNode(token.SelectableXPath, namespaceManager)
                : destination.ChildNodes.Cast<XmlNode>().FirstOrDefault(node => node.LocalName == child.LocalName && node.NamespaceURI == child.NamespaceURI);

            bool isLeaf = !child.ChildNodes.Cast<XmlNode>().Any(node => node.NodeType == XmlNodeType.Element);

            if (existing == null || (isLeaf && action == MergeNodeAction.Insert))
            {
                XmlDocument document = destination as XmlDocument ?? destination.OwnerDocument;
                destination.AppendChild(document.ImportNode(child, true));
            }
            else if (!isLeaf)
            {
                MergeChildren(existing, namespaceManager, child, pathTokens, action);
            }
        }
        #endregion
    }
}
