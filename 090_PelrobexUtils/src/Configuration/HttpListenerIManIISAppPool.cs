/*
 * Binds the IISAppPool base to the pool named "IManWebAPI", adding no behaviour of its own.
 */
namespace Pelrobex.Utils.Configuration
{
    class HttpListenerIManIISAppPool : IISAppPool
    {
		public HttpListenerIManIISAppPool()
            : base("IManWebAPI")
        {
        }
    }
}
