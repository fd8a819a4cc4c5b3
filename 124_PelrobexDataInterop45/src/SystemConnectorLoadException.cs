using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Pelrobex.Resources;

namespace Pelrobex.Data.Interop45
{
	/// <summary>
	/// Exception thrown when a system connector cannot be loaded.
	/// </summary>
	[Serializable]
	[ComVisible(false)]
	public class SystemConnectorLoadException : Exception, ISerializable
	{
		#region Construction

		/// <summary>
		/// Initialises a new instance of SystemConnectorLoadException
		/// </summary>
		/// <param name="message">The message describing the exception</param>
		public SystemConnectorLoadException(string message) 
			: base(message) {}

		/// <summary>
		/// Initialises a new instance of SystemConnectorLoadException using an inner exception
		/// </summary>
		/// <param name="config">the configuration option</param>
		/// <param name="inner">The exception which has lead to throwing this exception</param>
		public SystemConnectorLoadException(string config, Exception inner)
			:base(string.Empty,inner) {}

		/// <summary>
		/// Initialises a new instance of SystemConnectorLoadException
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Streaming context</param>
		protected SystemConnectorLoadException(SerializationInfo info, StreamingContext context) : base(info, context) {}

		#endregion

		#region Public member functions

		/// <summary>
		/// Serializes the exception details
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Streaming context</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// No extra fields are kept, so serialization stores only the base exception state.
			base.GetObjectData(info, context);
		}
		#endregion
	}
}
