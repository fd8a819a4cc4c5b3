/*
 * An exception for a malformed logon name, with a message and an optional inner cause.
 */
using System;

namespace Pelrobex.Scheduler
{
	public class InvalidLogonNameFormatException : Exception
	{
		public InvalidLogonNameFormatException(string message) : base(message)
		{

		}
		
		public InvalidLogonNameFormatException(string message, Exception inner) : base(message, inner)
		{

		}
	}
}
