/*
 * Declares two public exception types with the same shape: message, inner-exception and
 * serialization constructors, plus an explicit ISerializable.GetObjectData that defers to
 * Exception's.
 */
using RestSharp;
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
	public class OAuthResponseException : Exception, ISerializable
	{
		public OAuthResponseException(string message) : base(message) {}

		public OAuthResponseException(string message, Exception innerException) : base(message, innerException) {}

		protected OAuthResponseException(SerializationInfo info, StreamingContext context) : base(info, context) {}

		/// <summary>
		/// The explicit implementation only forwards to the base, so nothing beyond Exception's own
		/// state is serialized.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
	}

	public class OAuthInvalidConfigException : Exception, ISerializable
	{
		public OAuthInvalidConfigException(string message) : base(message) {}

		public OAuthInvalidConfigException(string message, Exception innerException) : base(message, innerException) {}

		protected OAuthInvalidConfigException(SerializationInfo info, StreamingContext context) : base(info, context) {}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
	}
}
