/*
 * The where-clause value setter throws this when a record's where clause comes out null or empty
 * after field substitution. Each constructor only forwards its arguments to Exception.
 */
using System;

namespace Pelrobex.Data.Transform
{

	internal class DbWriterEmptyWhereClauseException : Exception
	{
		public DbWriterEmptyWhereClauseException(string message) : base(message)
		{
		}

		public DbWriterEmptyWhereClauseException(string message, Exception inner) : base(message, inner)
		{
		}

		protected DbWriterEmptyWhereClauseException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}
}
