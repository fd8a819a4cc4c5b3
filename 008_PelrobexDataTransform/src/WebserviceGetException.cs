/*
 * Internal exception type that adds no state; its constructors forward a message, an inner
 * exception or serialization info to Exception.
 */
using System;

namespace Pelrobex.Data.Transform
{
	internal class WebserviceGetException : Exception
	{
		public WebserviceGetException(string message) : base(message) {}
		public WebserviceGetException(string message, Exception inner) : base(message, inner) {}
		protected WebserviceGetException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}
}
