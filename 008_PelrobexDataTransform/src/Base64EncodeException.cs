/*
 * Exception type that adds no state of its own; it passes a message, an inner exception or
 * serialization info to Exception.
 */
using System;

namespace Pelrobex.Data.Transform
{
	internal class Base64EncodeException : Exception
	{
		public Base64EncodeException(string message) : base(message) {}
		public Base64EncodeException(string message, Exception inner) : base(message, inner) {}
		protected Base64EncodeException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}
}
