/*
 * Raised while parsing a table name when NamespacedTable.Parse finds more than two quoted
 * identifiers or an unquoted name with too many separators; it serializes through its protected
 * constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Data {
	[Serializable]
	public class ParseNamespacedTableException : Exception, ISerializable {

		public ParseNamespacedTableException (string message) : base (message) { }

		public ParseNamespacedTableException (string message, Exception inner) : base (message, inner) { }

		protected ParseNamespacedTableException (SerializationInfo info, StreamingContext context)
			: base (info, context) { }

		#region ISerializable Members

		void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context) {
			// We need to have a matching GetObjectData for FxCop.
			base.GetObjectData (info, context);
		}

		#endregion
	}
}
