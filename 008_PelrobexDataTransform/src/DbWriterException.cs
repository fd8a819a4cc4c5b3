/*
 * Plain exception type whose three constructors pass a message, an inner exception or
 * serialization info straight to Exception.
 */
using System;

namespace Pelrobex.Data.Transform
{
	internal class DbWriterException : Exception
	{
		public DbWriterException(string message) : base(message) { }
		public DbWriterException(string message, Exception inner) : base(message, inner) { }
		protected DbWriterException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}
}
