/*
 * Raised by the NamespacedTable constructor when the table name is null or empty; binary
 * serialization goes through the protected constructor and a GetObjectData that defers to the
 * base.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Data {
	[Serializable]
	public class EmptyTableNameException : Exception, ISerializable {

		public EmptyTableNameException (string message) : base (message) { }

		public EmptyTableNameException (string message, Exception inner) : base (message, inner) { }

		protected EmptyTableNameException (SerializationInfo info, StreamingContext context)
			: base (info, context) { }

		#region ISerializable Members

		void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context) {
			base.GetObjectData (info, context);
		}

		#endregion
	}
}
