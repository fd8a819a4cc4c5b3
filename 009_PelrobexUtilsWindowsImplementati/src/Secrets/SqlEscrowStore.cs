/*
 * Reads and writes one recovery escrow record held in four columns of the SYSOPTS table. Each Read
 * and Write opens its own connection, using a connection string fetched from the delegate at that
 * moment. Read yields null when the table has no row or the payload column is NULL. Write
 * overwrites the escrow columns of the existing rows and never inserts a row.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Pelrobex.Utils.Secrets.Recovery;

namespace Pelrobex.Utils.Windows.Implementation.Secrets
{
    /// <summary>
    /// Keeps the recovery escrow in the database, in SYSOPTS, the system-options table.
    /// </summary>
    public sealed class SqlEscrowStore : IEscrowStore
    {
        /// <summary>
        /// The column order here fixes the ordinals 0 to 3 that Read uses when it builds the
        /// EscrowBlob.
        /// </summary>
        private const string SELECT = "SELECT TOP 1 KEKESCROW, KEKESCROWSALT, KEKESCROWKDF, KEKESCROWCREATEDUTC FROM dbo.SYSOPTS";

        /// <summary>
        /// There is no WHERE clause, so every SYSOPTS row is updated and the count checked in Write
        /// is the number of rows in the table.
        /// </summary>
        private const string UPDATE = "UPDATE dbo.SYSOPTS SET KEKESCROW = @payload, KEKESCROWSALT = @salt, KEKESCROWKDF = @kdf, KEKESCROWCREATEDUTC = @createdUtc";

        /// <summary>
        /// The delegate is invoked on each Read and Write, so each call gets the string as it
        /// stands then.
        /// </summary>
        private readonly Func<string> _connectionString;

        public SqlEscrowStore(Func<string> connectionString)
        {
            _connectionString = connectionString ?? throw new ArgumentNullException("connectionString");
        }

        public EscrowBlob Read()
        {
            using (SqlConnection connection = new SqlConnection(_connectionString()))
            using (SqlCommand command = new SqlCommand(SELECT, connection))
            {
                connection.Open();

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Only the payload is tested for NULL; once a payload is present, the salt,
                    // KDF name and creation time are cast and read directly.
                    if (!reader.Read() || reader.IsDBNull(0))
                    {
                        return null;
                    }

                    return new EscrowBlob
                    {
                        Payload = (byte[])reader.GetValue(0),
                        Salt = (byte[])reader.GetValue(1),
                        Kdf = reader.GetString(2),
                        CreatedUtc = reader.GetDateTime(3)
                    };
                }
            }
        }

        public void Write(EscrowBlob blob)
        {
            if (blob == null)
            {
                throw new ArgumentNullException("blob");
            }

            using (SqlConnection connection = new SqlConnection(_connectionString()))
            using (SqlCommand command = new SqlCommand(UPDATE, connection))
            {
                // A size of -1 maps to varbinary(max) for the payload, while the salt is declared
                // as varbinary(64).
                command.Parameters.Add("@payload", SqlDbType.VarBinary, -1).Value = blob.Payload;
                command.Parameters.Add("@salt", SqlDbType.VarBinary, 64).Value = blob.Salt;
                command.Parameters.AddWithValue("@kdf", blob.Kdf);
                command.Parameters.Add("@createdUtc", SqlDbType.DateTime2).Value = blob.CreatedUtc;

                connection.Open();

                if (command.ExecuteNonQuery() < 1)
                {
                    // A missing row is not created here.
                    throw new InvalidOperationException("SYSOPTS has no row to hold the escrow.");
                }
            }
        }
    }
}
