using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Pelrobex.Utils.SortableXmlDocument
{
    /// <summary>
    /// Orders the child elements of a node.
    /// </summary>
    public abstract class SortableXmlSorter : IComparer<XmlNode>
    {
        public abstract int Compare(XmlNode x, XmlNode y);
    }

    /// <summary>
    /// Orders elements by one attribute read as T; a missing or unreadable value sorts as default(T).
    /// </summary>
    public class SortableXSNodeAttribute<T> : SortableXmlSorter where T : IComparable
    {
        private readonly string _attributeName;

        public SortableXSNodeAttribute(string attributeName)
        {
            _attributeName = attributeName;
        }

        public override int Compare(XmlNode x, XmlNode y)
        {
            T left = Value(x), right = Value(y);
            return left == null ? (right == null ? 0 : -1) : left.CompareTo(right);
        }

        private T Value(XmlNode node)
        {
            string text = node.Attributes?[_attributeName]?.Value;
            try
            {
                return string.IsNullOrEmpty(text) ? default(T) : (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return default(T);
            }
        }
    }

    public static class SortableXmlDocument
    {
        /// <summary>
        /// Puts the element children of parent in the sorter's order (a stable sort); other child nodes stay where
        /// they are. Without a sorter nothing changes.
        /// </summary>
        public static void Sort(XmlDocument document, XmlNode parent, SortableXmlSorter sorter)
        {
            if (sorter == null)
            {
                return;
            }
            List<XmlNode> elements = parent.ChildNodes.OfType<XmlElement>().Cast<XmlNode>().ToList();
            List<XmlNode> sorted = elements.OrderBy(node => node, sorter).ToList();
            // Each element's slot is held by a placeholder, then filled with the element that sorts into it.
            List<XmlNode> placeholders = new List<XmlNode>();
            foreach (XmlNode element in elements)
            {
                XmlNode placeholder = document.CreateComment(string.Empty);
                parent.ReplaceChild(placeholder, element);
                placeholders.Add(placeholder);
            }
            for (int i = 0; i < placeholders.Count; i++)
            {
                parent.ReplaceChild(sorted[i], placeholders[i]);
            }
        }
    }
}
