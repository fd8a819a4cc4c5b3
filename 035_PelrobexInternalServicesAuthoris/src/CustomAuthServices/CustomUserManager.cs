/*
 * Extends the Identity UserManager so that user name lookup, creation, update and deletion each
 * write a trace line to the console and then hand off to the base implementation. Create, update
 * and delete write a second line only when the base call reports success. Create and delete answer
 * a null user themselves with a failed IdentityResult, so it never reaches the base call.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using System.Security.Claims;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.InternalServices.Authorisation.CustomAuthServices
{
    /// <summary>
    /// The generic TUser only has to be a reference type, so the same overrides apply to whatever
    /// user class the manager is registered for.
    /// </summary>
    public class CustomUserManager<TUser> : UserManager<TUser> where TUser : class
    {
        private IUserStore<TUser> _userStore;
        private ITenantProvider _tenantProvider;

        public CustomUserManager(
            IUserStore<TUser> store,
            IOptions<IdentityOptions> optionsAccessor,
            IPasswordHasher<TUser> passwordHasher,
            IEnumerable<IUserValidator<TUser>> userValidators,
            IEnumerable<IPasswordValidator<TUser>> passwordValidators,
            ILookupNormalizer keyNormalizer,
            IdentityErrorDescriber errors,
            IServiceProvider services,
            ILogger<UserManager<TUser>> logger)
            : base(store, optionsAccessor, passwordHasher, userValidators, passwordValidators, keyNormalizer, errors, services, logger)
        {
            _userStore = store;
        }

        public override string GetUserName(ClaimsPrincipal principal)
        {
            Console.WriteLine("Custom GetUserName called");
            return base.GetUserName(principal);
        }

        public override async Task<IdentityResult> CreateAsync(TUser user)
        {
            Console.WriteLine("Custom CreateAsync called");
            // A null user stops here with a failed result carrying a plain description, so callers
            // get a normal IdentityResult instead of an exception from the base.
            if (user == null)
            {
                return IdentityResult.Failed(new IdentityError { Description = "User cannot be null." });
            }

            var result = await base.CreateAsync(user);
            // Only a successful result is logged; a failed result is returned unchanged with its
            // errors.
            if (result.Succeeded)
            {
                Console.WriteLine("User created successfully.");
            }
            return result;
        }

        public override async Task<IdentityResult> UpdateAsync(TUser user)
        {
            Console.WriteLine("Custom UpdateAsync called");

            await Task.Delay(100);

            var result = await base.UpdateAsync(user);

            if (result.Succeeded)
            {
                Console.WriteLine("User updated successfully.");
            }

            return result;
        }

        public override async Task<IdentityResult> DeleteAsync(TUser user)
        {
            Console.WriteLine("Custom DeleteAsync called");
            // This is the same null guard as in CreateAsync, placed before the base delete is
            // reached.
            if (user == null)
            {
                return IdentityResult.Failed(new IdentityError { Description = "User cannot be null." });
            }

            var result = await base.DeleteAsync(user);
            if (result.Succeeded)
            {
                Console.WriteLine("User deleted successfully.");
            }
            return result;
        }

    }
}
