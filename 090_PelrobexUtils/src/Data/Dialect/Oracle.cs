/*
 * Oracle dialect matched by the "SQORA" prefix. To return an identity, it appends a RETURNING …
 * INTO clause plus a bound parameter to the caller's command, then puts both back after executing.
 */
using System;
using System.Data.Common;
using System.Data;

namespace Pelrobex.Utils.Data.Dialect
{
    class Oracle : IDialect
    {
        /// <summary>
        /// Driver provider identifier
        /// </summary>
        private const string DRIVER_PROVIDER = "SQORA";

        /// <summary>
        /// Output parameter name
        /// </summary>
        private const string OUTPUT_PARAMETER_NAME = "imanOutputParameter";

        /// <summary>
        /// Select operation to get the returned insert identifier
        /// </summary>
        private const string SCOPE_SELECT = " RETURNING {0} INTO :imanOutputParameter";

        public bool IsDialect(string providerDriver)
        {
            return providerDriver.StartsWith(DRIVER_PROVIDER);
        }

        public string DefaultSchema
        {
            get { return String.Empty; }
        }

        public long Insert(DbCommand cmd, string autoIdentityColumn)
        {
            string oldText = string.Empty;
            long scopePrimaryKey = 0;
            DbParameter param = null;
            bool hasIdentity = false;
            try
            {
                // With no identity column, the command runs unchanged and 0 is returned.
                if (!String.IsNullOrEmpty(autoIdentityColumn))
                {
                    oldText = cmd.CommandText;
                    // For column "ID", "INSERT … VALUES (…)" becomes "INSERT … VALUES (…)
                    // RETURNING ID INTO :imanOutputParameter". The clause name must match
                    // OUTPUT_PARAMETER_NAME.
                    cmd.CommandText += string.Format(SCOPE_SELECT, autoIdentityColumn);

                    param = cmd.CreateParameter();
                    param.ParameterName = OUTPUT_PARAMETER_NAME;
                    param.DbType = DbType.Int32;

                    param.Direction = ParameterDirection.ReturnValue;
                    cmd.Parameters.Add(param);

                    hasIdentity = true;
                }
                // Executes once; the value arrives through the parameter, not a result set.
                cmd.ExecuteNonQuery();

                if (hasIdentity)
                {
                    // A null or DBNull value becomes an empty string, which TryParse turns into 0.
                    long.TryParse(Converter.ConvertNullDBNull<string>(cmd.Parameters[OUTPUT_PARAMETER_NAME].Value, string.Empty), out scopePrimaryKey);
                }

                return scopePrimaryKey;
            }
            finally
            {
                // The finally undoes both edits even when execution throws, so the caller's
                // command can be reused. hasIdentity prevents a command that was never changed
                // from being reset to the empty oldText.
                if (hasIdentity)
                {
                    if (param != null)
                    {
                        cmd.Parameters.Remove(param);
                    }
                    cmd.CommandText = oldText;
                }
            }
        }
    }
}
