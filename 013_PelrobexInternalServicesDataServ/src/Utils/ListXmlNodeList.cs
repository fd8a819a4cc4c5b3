using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Pelrobex.InternalServices.DataService.Utils
{
    public class ListXmlNodeList : XmlNodeList
    {
        private readonly List<XmlNode> _nodes;

        /// <summary>
        /// Holds the caller's list rather than a copy, so later changes to that list show through
        /// Count, Item and enumeration.
        /// </summary>
        public ListXmlNodeList(List<XmlNode> nodes)
        {
            _nodes = nodes;
        }

        /// <summary>
        /// Gets the number of nodes in the collection.
        /// </summary>
        public override int Count => _nodes.Count;

        /// <summary>
        /// Gets the <see cref="T:System.Xml.XmlNode"/> at the specified index in the collection.
        /// </summary>
        /// <param name="index">The index in the collection.</param>
        public override XmlNode Item(int index)
        {
            // Out-of-range indexes yield null instead of throwing, as XmlNodeList.Item does.
            if (index < 0 || index >= _nodes.Count)
            {
                return null;
            }
            return _nodes[index];
        }

        /// <summary>
        /// Support the foreach style iteration of the collection.
        /// </summary>
        public override IEnumerator GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }
    }
}
