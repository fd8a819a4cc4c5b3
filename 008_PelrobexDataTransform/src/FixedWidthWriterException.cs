/*
 * Exception type for fixed width writing errors, such as a field too long for its width.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
	[Serializable]
	internal class FixedWidthWriterException : Exception
	{
		public FixedWidthWriterException(string message) : base(message)
		{
		}

		public FixedWidthWriterException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Rebuilds the exception from serialized data.
		/// </summary>
		protected FixedWidthWriterException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
