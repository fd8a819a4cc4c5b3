/*
 * Wraps a caller-built list of nodes as an XmlNodeList, so a filtered subset can go anywhere an
 * XmlNodeList is expected. Count, both indexers and enumeration read the wrapped list directly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    class FilteredXmlNodeList : XmlNodeList
    {
        /// <summary>
        /// Held by reference, so later changes made by the list's owner show through.
        /// </summary>
        readonly List<XmlNode> _nodeList;

        internal FilteredXmlNodeList(List<XmlNode> nodeList)
        {
            ExceptionExtensions.CheckArgumentNotNull(nodeList, "nodeList");
            _nodeList = nodeList;
        }

        public override int Count
        {
            get { return _nodeList.Count; }
        }

        /// <summary>
        /// Renaming the indexer avoids a clash with the Item method, which uses the default indexer
        /// name.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("ItemByIndex")]
        public override XmlNode this[int i]
        {
            get { return _nodeList[i]; }
        }

        public override IEnumerator GetEnumerator()
        {
            return _nodeList.GetEnumerator();
        }

        /// <summary>
        /// An out-of-range index throws from List rather than returning null.
        /// </summary>
        public override XmlNode Item(int index)
        {
            return _nodeList[index];
        }
    }
}
