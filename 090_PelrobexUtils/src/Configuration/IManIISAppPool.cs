/*
 * Defines an application pool that passes the fixed name "IMan" to its IISAppPool base
 * constructor.
 */
using System.Configuration;
using System.Data.Common;

namespace Pelrobex.Utils.Configuration
{
    #region IISAppPools
    internal class IManIISAppPool : IISAppPool
    {
        public IManIISAppPool() : base("IMan")
        {
        }
    }
    #endregion IISAppPools
}
