/*
 * Copies the Options string between UserOpts entities and UserOptionsDto objects; no other field
 * is mapped.
 */
using Pelrobex.Data.Model.UserOptions;

namespace Pelrobex.Data.Repository.UserOptions
{
    public static class UserOptionsMapper
    {
        public static UserOptionsDto Build(UserOpts userOpts) =>
            new UserOptionsDto { Options = userOpts.Options };

        public static UserOpts Build(UserOptionsDto userOptions) =>
            new UserOpts { Options = userOptions.Options };

        /// <summary>
        /// Overwrites Options on the given entity and returns that same instance rather than a new
        /// one.
        /// </summary>
        public static UserOpts Build(UserOptionsDto userOptions, UserOpts userOptsDb)
        {
            userOptsDb.Options = userOptions.Options;

            return userOptsDb;
        }
    }
}
