/*
 * Declares two internal exception types, each with the message, message-plus-inner and
 * serialization constructors. InvalidPagingPropertyException is raised when a JSON paging path is
 * missing or invalid, or when the base URL does not pass the base URL check.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
	internal class InvalidPagingPropertyException : Exception
	{
		public InvalidPagingPropertyException(string message)
			: base(message)
		{
		}

		public InvalidPagingPropertyException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// This constructor lets the runtime rebuild the exception during serialization.
		/// </summary>
		protected InvalidPagingPropertyException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	internal class TooManyRequestsException : Exception
	{
		public TooManyRequestsException(string message)
			: base(message)
		{
		}

		public TooManyRequestsException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected TooManyRequestsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
