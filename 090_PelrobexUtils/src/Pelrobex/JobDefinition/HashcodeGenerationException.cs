/*
 * A serializable exception that carries only a message and an optional inner exception; both
 * serialization members hand their work to the Exception base.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.JobDefinition
{
	[Serializable]
	public class HashcodeGenerationException : Exception, ISerializable
	{
		public HashcodeGenerationException(string message) : base(message)
		{
		}

		public HashcodeGenerationException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Serialization uses this constructor to rebuild the exception; the base restores the
		/// message and inner exception from info.
		/// </summary>
		protected HashcodeGenerationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
	}
}
