/*
 * Defines an exception that carries a message and an optional inner exception, plus the
 * serialization constructor that goes with its Serializable attribute.
 */
using System;
using System.Net.Http;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Scripting.Eval.VbScript.Runtime;
using Pelrobex.Utils.Services;
using RealUtll;
namespace Pelrobex.Data.Transform
{
	[Serializable]
	public class VbEvaluationException : Exception
	{
		public VbEvaluationException( string message ) : base( message ) { }
		public VbEvaluationException( string message, Exception inner ) : base( message, inner ) { }
		protected VbEvaluationException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context ) : base( info, context ) { }
	}
}
