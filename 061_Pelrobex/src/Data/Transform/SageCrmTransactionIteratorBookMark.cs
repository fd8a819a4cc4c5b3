using System.Xml;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform
{
	/// <summary>
	/// TransactionIteratorBookMark is a support class for TransactionAdapter record iterator.
	/// It hides some of the complexity of the AutoJobNode traversing algorithm; especially
	/// the traversal pointer and transaction fence.
	/// </summary>
	/// <remarks>The constructor is internal because only created by the record iterator</remarks>
	internal class TransactionIteratorBookMark
	{
		#region constructors
		internal TransactionIteratorBookMark(int depth, int position, XmlNode pointer)
		{
			TransactionDepth = depth;
			Position = position;
			Pointer = pointer;
		}
		#endregion

		#region properties
		/// <summary>
		/// The depth of the TransactionJobNode within the XML meta-data
		/// </summary>
		public int TransactionDepth
		{
			get; private set;
		}
		/// <summary>
		/// The relative position of this bookmark in the transaction (i.e. zero-based position)
		/// </summary>
		public int Position
		{
			get; private set;
		}
		/// <summary>
		/// Return the id of the record associated with this bookmark (just for ease of read) 
		/// </summary>
		public string RecordId
		{
			// The record id is read from the parent of the pointer node, so the pointer must sit
			// under an element carrying the id attribute, or this throws.
			get { return Pointer.ParentNode.Attributes[GlobalResources.XML_GENERIC_ID_ATTR].InnerText; }
		}
		/// <summary>
		/// Return the xml node pointer
		/// </summary>
		public XmlNode Pointer
		{
			get; private set;
		}
		#endregion
	}
}
