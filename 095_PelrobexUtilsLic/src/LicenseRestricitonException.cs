/*
 * Exception that carries a message and an optional inner cause, and can be rebuilt from serialized
 * data through its protected constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Lic
{
	[Serializable]
	public class LicenseRestricitonException : System.Exception, ISerializable
	{
		public LicenseRestricitonException(string message)
			: base(message)
		{
		}

		public LicenseRestricitonException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Deserialization constructor; the base restores the message and inner exception from
		/// info.
		/// </summary>
		protected LicenseRestricitonException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
