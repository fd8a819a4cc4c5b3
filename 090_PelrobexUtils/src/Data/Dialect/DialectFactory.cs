using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Utils.Data.Dialect
{
    /// <summary>
    /// A simple factory that that discovers the SQL dialect to use when 
    /// communicating with the database
    /// </summary>
    public class DialectFactory
    {
        #region CLASS VARIABLES

        /// <summary>
        /// A list of dialects we support
        /// </summary>
        private static List<IDialect> _dialects = new List<IDialect>()
        {
            new SqlServer(),
            new MySql(),
            new PostgreSQL(),
            new Oracle(),
            new Access()
        };

        #endregion
        #region CLASS METHODS

        /// <summary>
        /// Determines from the provider driver what dialect to use
        /// </summary>
        /// <param name="providerDriver">The provider driver in use</param>
        /// <returns>The correct dialect to use</returns>
        public static IDialect GetDialect(string providerDriver)
        {
            // Check each of the dialect criteria to see if the dialect matches to the data provider driver supplied 
            // (Will be the first match or null)
            return _dialects.FirstOrDefault(d => d.IsDialect(providerDriver.ToUpperInvariant()));
        }
        #endregion
    }
}
