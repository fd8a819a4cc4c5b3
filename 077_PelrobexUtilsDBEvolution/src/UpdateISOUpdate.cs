/*
 * Reports a load status for ISOCOUNTRY, then opens the embedded resource named by the constructor
 * argument from the assembly of this object's runtime type. The stream is handed to
 * DbCommandUtils.LoadData for that table on the given connection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Data.SqlClient;

namespace Pelrobex.Utils.DBEvolution
{
    internal class UpdateISOUpdate : IDbUpdate
    {
        protected const string LOAD_DATA_ISO_COUNTRY_TABLE = "ISOCOUNTRY";
        private readonly SqlConnection _connection;
        private readonly string _resourceName;

        public UpdateISOUpdate(SqlConnection connection, string resourceName)
        {
            _connection = connection;
            _resourceName = resourceName;
        }

        public void Execute(EventHandler<MessagingEventArgs> statusDelegate)
        {
            // Populate ISOCOUNTRY
            statusDelegate?.Invoke(this, new MessagingEventArgs(string.Format(UtilsRsrc.DB_DATA_LOAD_STATUS, LOAD_DATA_ISO_COUNTRY_TABLE)));

            Stream data = ResourceHelper.GetEmbeddedResource(_resourceName, GetType().Assembly);
            DbCommandUtils.LoadData(_connection, data, LOAD_DATA_ISO_COUNTRY_TABLE);
        }
    }
}
