/*
 * Defines a serializable exception for the Sage 200 connector, with message and inner-exception
 * constructors plus the protected constructor that deserialization calls.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors45.Sage200 {

	[Serializable]
	public class Sage200ConnectorException : Exception, ISerializable {

		public Sage200ConnectorException(String message) : base(message) {
		}

		public Sage200ConnectorException(String message, Exception inner) : base(message, inner) {
		}

		protected Sage200ConnectorException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}

	}
	
}
