/*
 * Exception type with message and inner-exception constructors, plus the constructor needed for
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
	[Serializable]
	internal class FlattenTfmException : Exception
	{
		public FlattenTfmException(string message) : base(message)
		{
		}

		public FlattenTfmException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Rebuilds the exception from serialized data.
		/// </summary>
		protected FlattenTfmException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
