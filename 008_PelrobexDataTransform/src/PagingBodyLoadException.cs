/*
 * Exception type that adds no state; its three constructors forward a message, an inner exception
 * or serialization info to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
	internal class PagingBodyLoadException : Exception
	{
		public PagingBodyLoadException(string message) : base(message) {}
		public PagingBodyLoadException(string message, Exception inner) : base(message, inner) {}

		protected PagingBodyLoadException(
		  SerializationInfo info,
		  StreamingContext context) : base(info, context) {}
	}
}
