/*
 * Applies the IISAppPool identity logic to the IManWebAPI app pool.
 */
namespace Pelrobex.Utils.Configuration
{
	class HttpListenerIManIISAppPool : IISAppPool
	{
		public HttpListenerIManIISAppPool() : base("IManWebAPI") {}
	}
}
