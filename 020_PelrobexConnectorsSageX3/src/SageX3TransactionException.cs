namespace Pelrobex.Connectors.SageX3
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Raised when Sage X3 fails a call: a failure status in the result, or a reply that cannot be read.
	/// </summary>
	[Serializable()]
	public class SageX3TransactionException : Exception, ISerializable
	{
		public SageX3TransactionException(string message)
			: base(message)
		{
		}

		public SageX3TransactionException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected SageX3TransactionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
