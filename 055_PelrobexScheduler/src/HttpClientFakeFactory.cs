/*
 * Fills an IHttpClientFactory dependency; every CreateClient call throws rather than building a
 * client.
 */
using System.Net.Http;

namespace Pelrobex.Scheduler
{
	internal class HttpClientFakeFactory : IHttpClientFactory
	{
		public HttpClient CreateClient(string name)
		{
			throw new System.NotSupportedException("This factory does not support named clients.");
		}
	}
}
