namespace Pelrobex.Connectors.SageX3
{
	using System;
	using System.Runtime.Serialization;

	using Pelrobex.Resources;

	/// <summary>
	/// Meta data Exception.
	/// </summary>
	/// <remarks>Used for reporting meta data issues on the collected/saved meta data file.</remarks>
	[Serializable()]
	public class SageX3MetaDataException : Exception, ISerializable
	{
		#region Public Methods

		/// <summary>
		/// Default Constructor.
		/// </summary>
		/// <param name="message">The exception information</param>
		public SageX3MetaDataException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Additional constructor that allows an inner exception to be included.
		/// </summary>
		/// <param name="message">The exception information</param>
		/// <param name="inner">The exception that caused this one.</param>
		public SageX3MetaDataException(string message, Exception inner)
			: base(message, inner)
		{
		}

		#endregion

		/// <summary>
		///		Deserialisation constructor.
		/// </summary>
		/// <param name="info">The serialisation information.</param>
		/// <param name="context">The context of the exception.</param>
		protected SageX3MetaDataException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Object serialisation information.
		/// </summary>
		/// <param name="info">The serialisation information</param>
		/// <param name="context">The context of the exception.</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Serialize base data
			base.GetObjectData(info, context);
		}
	}
}
