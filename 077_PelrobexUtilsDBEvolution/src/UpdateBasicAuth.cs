/*
 * Rewrites the stored additional header tokens of each BASICAUTH row that uses a user name and
 * password, so that each token string starts with a ready-made basic authorisation header.
 * ComposeAuthorisationHeaders first reads all such rows, decrypts the password and the existing
 * tokens, builds one encrypted token string per BASAUTHID, and closes its reader. Execute then
 * writes the results in one transaction on the same open connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace Pelrobex.Utils.DBEvolution
{
    internal class UpdateBasicAuth : IDbUpdate
    {
        /// <summary>
        /// The column order fixes the ordinals read in ComposeAuthorisationHeaders: 0 id, 1 user, 2
        /// encrypted password, 3 header name, 4 prefix, 5 encrypted existing tokens.
        /// </summary>
        private const string SELECT_USER_PASS_AUTH = "SELECT [BASAUTHID], [USERID], [PASSWORD], [HEADERTOKEN], [AUTHPFX], [ADDHEADERTOKENS] FROM [dbo].[BASICAUTH] WHERE [USEUSERPASS] = 1";
        private const string UPDATE_ADDITIONAL_TOKENS = "UPDATE [dbo].[BASICAUTH] SET [ADDHEADERTOKENS] = @tokens WHERE [BASAUTHID] = @basicAuthId";
        private const int BASIC_AUTH_ID_LENGTH = 12;
        private readonly SqlConnection _connection;

        public UpdateBasicAuth(SqlConnection connection)
        {
            _connection = connection;
        }

        public void Execute(EventHandler<MessagingEventArgs> statusDelegate)
        {
            Dictionary<string, string> additionalTokens = ComposeAuthorisationHeaders();

            // With no matching rows, no transaction is opened.
            if (additionalTokens.Count == 0)
            {
                return;
            }

            // All updates commit together. If any ExecuteNonQuery throws, disposing the
            // uncommitted transaction rolls back every earlier update.
            using (SqlTransaction transaction = _connection.BeginTransaction())
            {
                foreach (KeyValuePair<string, string> token in additionalTokens)
                {
                    using (SqlCommand command = new SqlCommand(UPDATE_ADDITIONAL_TOKENS, _connection, transaction))
                    {
                        command.Parameters.Add("@tokens", SqlDbType.NVarChar).Value = token.Value;
                        command.Parameters.Add("@basicAuthId", SqlDbType.NVarChar, BASIC_AUTH_ID_LENGTH).Value = token.Key;
                        command.ExecuteNonQuery();
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Returns each BASAUTHID mapped to its encrypted new token string. A database null in any
        /// selected column makes GetString throw, and a repeated BASAUTHID makes Add throw.
        /// </summary>
        private Dictionary<string, string> ComposeAuthorisationHeaders()
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();

            using (SqlCommand command = new SqlCommand(SELECT_USER_PASS_AUTH, _connection))
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string basicAuthId = reader.GetString(0);
                        string userId = reader.GetString(1);
                        string password = Encryption.DecryptString(reader.GetString(2), string.Empty);
                        string headerToken = reader.GetString(3);
                        string authPfx = reader.GetString(4);
                        string additionalToken = Encryption.DecryptString(reader.GetString(5), string.Empty);
                        // Encoding.ASCII turns any non-ASCII character in the user name or
                        // password into '?' before the Base64 encoding.
                        string encodedToken = Convert.ToBase64String(Encoding.ASCII.GetBytes(string.Format("{0}:{1}", userId, password)));
                        // The result looks like "Authorization=Basic YTpi". The join below adds
                        // one ';' before the old tokens, if there are any.
                        string basicAuth = string.Format("{0}={1} {2}", headerToken, authPfx, encodedToken);
                        headers.Add(basicAuthId, Encryption.EncryptString(string.IsNullOrEmpty(additionalToken) ? basicAuth : $"{basicAuth};{additionalToken}"));
                    }
                }
            }

            return headers;
        }
    }
}
