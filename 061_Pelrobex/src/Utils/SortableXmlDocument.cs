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

    /// <summary>
    /// Orders record elements by the value of one child (a field node, named by its XPath) read as T, in the
    /// given direction; a missing or unreadable value sorts as default(T).
    /// </summary>
    public class SortableXSXPathValue<T> : SortableXmlSorter where T : IComparable
    {
        private readonly Pelrobex.Resources.SortType _sortType;
        private readonly string _xPath;

        public SortableXSXPathValue(Pelrobex.Resources.SortType sortType, string xPath)
        {
            _sortType = sortType;
            _xPath = xPath;
        }

        public override int Compare(XmlNode x, XmlNode y)
        {
            T left = Value(x), right = Value(y);
            int result = left == null ? (right == null ? 0 : -1) : left.CompareTo(right);
            return _sortType == Pelrobex.Resources.SortType.Descending ? -result : result;
        }

        private T Value(XmlNode node)
        {
            string text = node.SelectSingleNode(_xPath)?.InnerText;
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

    /// <summary>
    /// Orders by several sorters: the first that tells two elements apart decides.
    /// </summary>
    public class SortableXSMulti : SortableXmlSorter
    {
        private readonly SortableXmlSorter[] _sorters;

        public SortableXSMulti(SortableXmlSorter[] sorters)
        {
            _sorters = sorters;
        }

        public override int Compare(XmlNode x, XmlNode y)
        {
            foreach (SortableXmlSorter sorter in _sorters)
            {
                int result = sorter.Compare(x, y);
                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }
    }

    public static class SortableXmlDocument
    {
        /// <summary>
        /// Puts the element children of parent in the sorter's order (a stable sort); other child nodes stay where
        /// they are. Without a sorter nothing changes.
        /// </summary>
        /// <summary>
        /// Sorts the sibling nodes of the list (the children of their common parent).
        /// </summary>
        public static void Sort(XmlDocument document, XmlNodeList siblings, SortableXmlSorter sorter)
        {
            if (siblings.Count > 0)
            {
                Sort(document, siblings[0].ParentNode, sorter);
            }
        }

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
