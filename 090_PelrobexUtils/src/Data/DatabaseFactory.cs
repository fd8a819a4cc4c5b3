/*
 * Picks an IDatabase implementation from the kind of connection string, as classified by
 * PelrobexDataUtils. GetDatabase returns an instance with no connection, and OpenDatabase returns
 * one whose connection is already open.
 */
namespace Pelrobex.Utils.Data
{
    public class DatabaseFactory
    {
        public static IDatabase GetDatabase(string connectionString)
        {
            switch (PelrobexDataUtils.DetermineConnectionStringType(PelrobexDataUtils.GetConnectionString(connectionString)))
            {
                case ConnectionStringType.OleDb:
                    return new OleDbDatabase();

                case ConnectionStringType.Odbc:
                    return new OdbcDatabase();
            }

            // Any type other than OleDb or Odbc reaches this line, so an unrecognised string
            // raises ConnectionTypeNotSupportedException instead of returning null.
            throw new ConnectionTypeNotSupportedException(UtilsRsrc.CONNECT_STRING_UNDETERMINED_TYPE);
        }

        public static IDatabase OpenDatabase(string connectionString)
        {
            switch (PelrobexDataUtils.DetermineConnectionStringType(PelrobexDataUtils.GetConnectionString(connectionString)))
            {
                case ConnectionStringType.OleDb:
                    return new OleDbDatabase(connectionString);

                case ConnectionStringType.Odbc:
                    return new OdbcDatabase(connectionString);
            }

            throw new ConnectionTypeNotSupportedException(UtilsRsrc.CONNECT_STRING_UNDETERMINED_TYPE);
        }
    }
}
