using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors
{
	/// <summary>
	/// A connector assembly name format exception
	/// </summary>
	[Serializable]
    public class ConnectorAssemblyNameFormatException : Exception
	{
        /// <summary>
        /// The connector string is not in the valid format
        /// </summary>
        /// <param name="message">The message</param>
		public ConnectorAssemblyNameFormatException(string message) : base(message)
        {
        }

		/// <summary>
		/// The connector string is not in the valid format
		/// </summary>
		/// <param name="message">The message</param>
		/// <param name="inner">The inner exception</param>
		public ConnectorAssemblyNameFormatException(string message, Exception inner) : base(message, inner)
        {
        }

		/// <summary>
		/// Serialisation constructor
		/// </summary>
		/// <param name="info">The info</param>
		/// <param name="context">The streaming context</param>
		protected ConnectorAssemblyNameFormatException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
	}
}
