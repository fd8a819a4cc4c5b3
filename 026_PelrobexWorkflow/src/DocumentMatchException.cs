/*
 * Defines three serializable exception types, one each for document matching, image configuration
 * and image retrieval failures. Each one only passes a message, an inner exception or
 * serialization data through to Exception and adds no state of its own.
 */
using System;
using System.Runtime.Serialization;
using Pelrobex.Utils;


namespace Pelrobex.Workflow
{
    [Serializable]
    public class DocumentMatchException : Exception, ISerializable
    {
		public DocumentMatchException (string message): base(message)
		{
		}

        public DocumentMatchException (string message, Exception inner): base(message, inner)
		{
		}
		
		/// <summary>
		/// The protected constructor lets the runtime rebuild the exception from serialized data.
		/// </summary>
		protected DocumentMatchException (SerializationInfo info, StreamingContext context): base(info, context) 
		{
		}
    }

	[Serializable]
	public class DocumentImageConfigurationException : Exception, ISerializable
	{
		public DocumentImageConfigurationException (string message): base(message)
		{
		}

		public DocumentImageConfigurationException (string message, Exception inner): base(message, inner)
		{
		}
		
		protected DocumentImageConfigurationException (SerializationInfo info, StreamingContext context): base(info, context) 
		{
		}
	}

	[Serializable]
	public class DocumentImageRetrieveException : Exception, ISerializable
	{
		public DocumentImageRetrieveException (string message): base(message)
		{
		}

		public DocumentImageRetrieveException (string message, Exception inner): base(message, inner)
		{
		}
		
		protected DocumentImageRetrieveException (SerializationInfo info, StreamingContext context): base(info, context) 
		{
		}
	}
}
