using System;
using System.Xml;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
	/// <summary>
    /// A Tansaction Context represents the way the Transaction
    /// position in a repetitive structure is seen from the point
    /// of view of the invoking entity. A simple example is a current 
    /// selection in a set of data. This mechanism can be used to hold uers or sytem 
    /// defined connection into a data set such as 'See this node and its children'
    /// </summary>
    public class TransactionContext    // this is really a subset of what we already have in the fields, but we dont have param lists at this point, and we dont know the invocation strategy in advance
    {
        private XmlNode _context; 

        public TransactionContext()
        {
        }

        /// <summary>
        /// Throws ArgumentNullException for a null node through the Context setter.
        /// </summary>
        public TransactionContext(XmlNode context)
        {
            Context = context;
        }

        public bool AutoUpdate { get; set; }
        public int AdditionalContext { get; set; }
        /// <summary>
        /// Context holds a pointer to a node defining the transaction and its two children which effectively let you
        /// drill up for IDs and as far as you want to wish to go in the children and record nodes.
        /// </summary>
        public XmlNode Context
        {
            get { return _context; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Context");
                _context = value;
            }
        }

        /// <summary>
        /// Setting resolves the path relative to the current node, so it needs a current context; a
        /// path matching nothing may leave the context null, skipping the setter's null check.
        /// </summary>
        public string XPath
        {
            get { return (_context == null ? string.Empty : _context.XPathFromNode()); }
            set { _context = XmlHelper.GetNode(value, _context); }
        }

        public void CheckContextPartDocument(XmlDocument document)
        {
            // Throws NullReferenceException if no context has been set yet.
            if (!_context.OwnerDocument.Equals(document)) 
                throw new ArgumentException(TransformDataRsrc.TRAN_CONTEXT_NOT_PART_OF_DOCUMENT);
        }
    }
}
