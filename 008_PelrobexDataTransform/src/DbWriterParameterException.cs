/*
 * The where-clause value setter throws this when the where clause references a binary field. Each
 * constructor forwards a message, an inner exception or serialization info.
 */
using System;

namespace Pelrobex.Data.Transform
{
	internal class DbWriterParameterException : Exception
	{
		public DbWriterParameterException(string message) : base(message)
		{
		}

		public DbWriterParameterException(string message, Exception inner) : base(message, inner)
		{
		}

		protected DbWriterParameterException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}
}
