/*
 * Enforces a minimum password length, read from the first SYSOPTS row, as an Identity password
 * validator. Each validation queries the database again, so a changed setting applies to the next
 * check. Any failure to read the setting turns the rule off instead of blocking passwords.
 */
using Microsoft.AspNetCore.Identity;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Model;
using System;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.Authorisation.CustomExtensions
{
    public class DatabasePasswordLengthValidator<TUser> : IPasswordValidator<TUser> where TUser : class
    {
        private readonly IConfigurationProvider _configurationProvider;

        public DatabasePasswordLengthValidator(IConfigurationProvider configurationProvider)
        {
            _configurationProvider = configurationProvider;
        }

        public Task<IdentityResult> ValidateAsync(UserManager<TUser> manager, TUser user, string? password)
        {
            int passwordLength = GetDefaultPasswordLengthFromDatabase();

            // A limit of zero or less means none is configured or it could not be read, so every
            // password passes, including null.
            if (passwordLength > 0)
            {
                // With a limit of 8, a 7-character password fails, and so does a null one.
                if (password == null || password.Length < passwordLength)
                {
                    return Task.FromResult<IdentityResult>(IdentityResult.Failed(new IdentityError
                    {
                        Code = "PasswordTooShort",
                        Description = $"Passwords must be at least {passwordLength} characters."
                    }));
                }
            }

            return Task.FromResult(IdentityResult.Success);
        }

        /// <summary>
        /// No rows, a database error, or a null column (Convert throws on DBNull) are all caught
        /// here and give 0.
        /// </summary>
        private int GetDefaultPasswordLengthFromDatabase()
        {
            try
            {
                PelrobexDatabaseUtilities database = new PelrobexDatabaseUtilities(_configurationProvider);
                using var result = database.RetrieveTable("SYSOPTS");

                if (result.Rows.Count > 0)
                {
                    return Convert.ToInt32(result.Rows[0]["DefaultPasswordLength"]);
                }
            }
            catch
            {
            }

            return 0;
        }
    }
}
