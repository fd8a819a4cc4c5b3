using System;

namespace Pelrobex.Connectors.Intacct
{
	/// <summary>
	/// A request for which no response was received.
	/// </summary>
	internal sealed class UnansweredRequestException : IntacctException
	{
		public UnansweredRequestException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
