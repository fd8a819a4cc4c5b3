/*
 * A serializable exception type, internal by default, whose constructors forward a message, an
 * inner exception or serialization info to Exception.
 */
using System;

namespace Pelrobex.Data.Transform
{
	[Serializable()]
	class IOControllerEvaluationException : Exception
	{
		public IOControllerEvaluationException(string message) : base(message) {}
		public IOControllerEvaluationException(string message, Exception inner) : base(message, inner) {}
		protected IOControllerEvaluationException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}
}
