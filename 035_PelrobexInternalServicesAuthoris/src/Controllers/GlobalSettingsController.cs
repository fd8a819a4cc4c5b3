/*
 * Exposes read and update endpoints for the global password and two-factor settings held in the
 * SYSOPTS table, and every endpoint needs the global-change permission. Each call builds a fresh
 * database helper and loads the first row into a SysOptsDto through GetSysOpt. Each update changes
 * one property on that DTO and writes the four editable columns back through UpdateTable and
 * ExecuteCommand. Because all four columns are rewritten from the freshly read row, the three
 * settings not being changed keep their stored values.
 */
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.Data.Model.SysOpt;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.Utils.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using System.Data.SqlClient;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.InternalServices.Authorisation.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class GlobalSettingsController : Controller
    {
        /// <summary>
        /// Passed to each new database helper, so the controller holds no connection of its own
        /// between calls.
        /// </summary>
        private readonly IConfigurationProvider _configurationProvider;
        /// <summary>
        /// These are inclusive bounds for UpdatePasswordExpirationDays: 7 and 999 are accepted,
        /// while 6 and 1000 are rejected.
        /// </summary>
        private const int MINIMUM_PASSWORD_EXPIRATION_DAYS = 7;
        private const int MAXIMUM_PASSWORD_EXPIRATION_DAYS = 999;

        public GlobalSettingsController(UserManager<ApplicationUser> userManager, SignInManager<ApplicationUser> signInManager,IConfigurationProvider configurationProvider)
        {
            _configurationProvider = configurationProvider;
        }

        [HttpPost("addmfapolicy")]
        [HasPermission(AuthPPermissions.GlobalChange)]
        public ActionResult<bool> AddMFAPolicy(bool twoFactorEnabled)
        {
            // Returns true once the update statement has run. A database error surfaces as an
            // exception rather than a false result.
            var dbResult = GetSysOpt();
            dbResult.TwoFactorEnabled = twoFactorEnabled;
            UpdateTable(dbResult);

            return Ok(true);
        }
            
        [HttpGet("mfapolicy")]
        [HasPermission(AuthPPermissions.GlobalChange)]
        public ActionResult<bool> GetMFAPolicy()
        {
            var dbResult = GetSysOpt();

            return Ok(dbResult.TwoFactorEnabled);
        }

        [HttpGet("defaultpasswordlength")]
        [HasPermission(AuthPPermissions.GlobalChange)]
        public ActionResult<int> GetDefaultPasswordLength()
        {
            var dbResult = GetSysOpt();

            return Ok(dbResult.DefaultPasswordLength);
        }

        [HttpPost("updateDefaultPasswordLength")]
        [HasPermission(AuthPPermissions.GlobalChange)]
        public ActionResult<bool> UpdateDefaultPasswordLength(int defaultPasswordLength)
        {
            var dbResult = GetSysOpt();
            dbResult.DefaultPasswordLength = defaultPasswordLength;
            UpdateTable(dbResult);

            return Ok(true);
        }

        [HttpGet("passwordexpirationdays")]
        [HasPermission(AuthPPermissions.GlobalChange)]
        public ActionResult<int> GetPasswordExpirationDays()
        {
            var dbResult = GetSysOpt();

            // A NULL column comes back as 0 here, a value UpdatePasswordExpirationDays itself
            // would refuse.
            return Ok(dbResult.PasswordExpirationDays);
        }

        [HttpPost("updatePasswordExpirationDays")]
        [HasPermission(AuthPPermissions.GlobalChange)]
        public ActionResult<bool> UpdatePasswordExpirationDays(int passwordExpirationDays)
        {
            // STRICT VALIDATION: PasswordExpirationDays ∈ [7, 999]
            // Use PasswordRotationEnabled flag to disable rotation instead of passing 0 or -1
            if (passwordExpirationDays < MINIMUM_PASSWORD_EXPIRATION_DAYS || passwordExpirationDays > MAXIMUM_PASSWORD_EXPIRATION_DAYS)
            {
                // The request is refused before any database read, so an out-of-range value such
                // as 0 or 1000 leaves the row untouched.
                return BadRequest($"PasswordExpirationDays must be between {MINIMUM_PASSWORD_EXPIRATION_DAYS} and {MAXIMUM_PASSWORD_EXPIRATION_DAYS} days. Use PasswordRotationEnabled to disable rotation.");
            }

            var dbResult = GetSysOpt();
            dbResult.PasswordExpirationDays = passwordExpirationDays;
            UpdateTable(dbResult);

            return Ok(true);
        }

        [HttpGet("passwordrotationenabled")]
        [HasPermission(AuthPPermissions.GlobalChange)]
        public ActionResult<bool> GetPasswordRotationEnabled()
        {
            // A NULL in the PasswordRotationEnabled column reads as false.
            var dbResult = GetSysOpt();

            return Ok(dbResult.PasswordRotationEnabled);
        }

        [HttpPost("updatePasswordRotationEnabled")]
        [HasPermission(AuthPPermissions.GlobalChange)]
        public ActionResult<bool> UpdatePasswordRotationEnabled(bool passwordRotationEnabled)
        {
            var dbResult = GetSysOpt();
            dbResult.PasswordRotationEnabled = passwordRotationEnabled;
            UpdateTable(dbResult);

            return Ok(true);
        }

        private SysOptsDto GetSysOpt()
        {
            // The table is disposed when the method returns, after its values have been read into
            // the DTO.
            using var table = GetDatabaseUtilities().RetrieveTable("SYSOPTS");
            //should be only one row in the database
            var sysOpts = table.Rows[0];
            // Id is set to 1 rather than read from the row, and UpdateTable uses it in its WHERE
            // clause. The certificate columns map DBNull to null, PasswordExpirationDays maps it
            // to 0 and PasswordRotationEnabled to false. TwoFactorEnabled and
            // DefaultPasswordLength are converted directly, so a NULL in either makes Convert
            // throw InvalidCastException.
            var result = new SysOptsDto
            {
                Id = 1,
                DbVersion = sysOpts["DBVERSION"].ToString(),
                PrivateKey = sysOpts["PRIVKEY"].ToString(),
                PublicKey = sysOpts["PUBKEY"].ToString(),
                AuthSigningCertificate =
                    sysOpts["AUTHSIGNINGCERTIFICATE"] != DBNull.Value
                        ? (byte[])sysOpts["AUTHSIGNINGCERTIFICATE"]
                        : null,
                AuthEncryptionCertificate =
                    sysOpts["AUTHENCRYPTIONCERTIFICATE"] != DBNull.Value
                        ? (byte[])sysOpts["AUTHENCRYPTIONCERTIFICATE"]
                        : null,
                APIClientSecret = sysOpts["APIAUTHCLIENTSECRETS"].ToString(),
                TwoFactorEnabled = Convert.ToBoolean(sysOpts["TwoFactorEnabled"]),
                DefaultPasswordLength = Convert.ToInt32(sysOpts["DefaultPasswordLength"]),
                PasswordExpirationDays = sysOpts["PasswordExpirationDays"] != DBNull.Value
                    ? Convert.ToInt32(sysOpts["PasswordExpirationDays"])
                    : 0,
                PasswordRotationEnabled = sysOpts["PasswordRotationEnabled"] != DBNull.Value &&
                    Convert.ToBoolean(sysOpts["PasswordRotationEnabled"])
            };
            return result;
        }

        private void UpdateTable(SysOptsDto sysOpt)
        {
            // Writes only the four settings this controller edits; the version, keys, certificates
            // and client secret in the row are left unchanged.
            const string DB_VERSION_UPDATE = @"
                UPDATE [dbo].[SYSOPTS]
                SET TwoFactorEnabled = @TwoFactorEnabled,
                    DefaultPasswordLength = @DefaultPasswordLength,
                    PasswordExpirationDays = @PasswordExpirationDays,
                    PasswordRotationEnabled = @PasswordRotationEnabled
                WHERE [ID] = @Id";
            ExecuteCommand(sysOpt, DB_VERSION_UPDATE);
        }
        /// <summary>
        /// AddWithValue infers each SQL type from the DTO property's CLR type, so bool binds as bit
        /// and int as int.
        /// </summary>
        private void ExecuteCommand(SysOptsDto sysOpt, string DB_VERSION_UPDATE)
        {
            
            using (var connection = GetIManSqlConnection())
            {
                using (var command = new SqlCommand(DB_VERSION_UPDATE, connection))
                {
                    command.Parameters.AddWithValue("@Id", sysOpt.Id);
                    command.Parameters.AddWithValue("@TwoFactorEnabled", sysOpt.TwoFactorEnabled);
                    command.Parameters.AddWithValue("@DefaultPasswordLength", sysOpt.DefaultPasswordLength);
                    command.Parameters.AddWithValue("@PasswordExpirationDays", sysOpt.PasswordExpirationDays);
                    command.Parameters.AddWithValue("@PasswordRotationEnabled", sysOpt.PasswordRotationEnabled);

                    // The connection is opened only when it is closed, so one already opened by
                    // the helper is used as it is.
                    if (connection.State == System.Data.ConnectionState.Closed)
                    {
                        connection.Open();
                    }
                    command.ExecuteNonQuery();
                }

                // The connection is closed explicitly before the using block disposes it, and
                // disposing would also close it.
                if (connection.State == System.Data.ConnectionState.Open)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Returns the helper's IntegrationManagerDatabase connection; ExecuteCommand takes
        /// ownership of it and disposes it.
        /// </summary>
        private SqlConnection GetIManSqlConnection()
        {
            var connectionRetriever = GetDatabaseUtilities();
            return connectionRetriever.IntegrationManagerDatabase();
        }

        /// <summary>
        /// Creates a new helper on every call from the injected configuration provider, so
        /// GetSysOpt and GetIManSqlConnection each build their own.
        /// </summary>
        private PelrobexDatabaseUtilities GetDatabaseUtilities()
        {
            return new PelrobexDatabaseUtilities(_configurationProvider);
        }
    }
}
