/*
 * Applies the IISAppPool identity logic to the IMan app pool.
 */
namespace Pelrobex.Utils.Configuration
{
	class IManIISAppPool : IISAppPool
	{
		public IManIISAppPool() : base("IMan") {}
	}
}
