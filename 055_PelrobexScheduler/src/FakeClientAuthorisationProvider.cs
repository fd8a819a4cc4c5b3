using System;
using Pelrobex.InternalServices.Client;

namespace Pelrobex.Scheduler
{
	/// <summary>
	/// Reading AuthorizationHeader always throws NotSupportedException, so nothing may depend on
	/// its value.
	/// </summary>
	public class FakeClientAuthorisationProvider : IClientAuthenticationHeaderProvider
	{
		//components resolved by the scheduler need an implementation of IClientAuthenticationHeaderProvider
		//to be registered, but the header itself is never used here

		public string AuthorizationHeader => throw new NotSupportedException("Shouldn't be needed for the scheduler service");
	}
}
