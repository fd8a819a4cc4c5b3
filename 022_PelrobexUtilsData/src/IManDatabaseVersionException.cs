using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Data {
	/// <summary>
	/// Raised when the product database's engine version or compatibility level is below the
	/// supported minimum, or its schema version cannot be made to match. Startup does not retry it.
	/// </summary>
	[Serializable]
	public class IManDatabaseVersionException : Exception {

		public IManDatabaseVersionException (string message) : base (message) { }

		public IManDatabaseVersionException (string message, Exception inner) : base (message, inner) { }

		protected IManDatabaseVersionException (SerializationInfo info, StreamingContext context)
			: base (info, context) { }
	}
}
