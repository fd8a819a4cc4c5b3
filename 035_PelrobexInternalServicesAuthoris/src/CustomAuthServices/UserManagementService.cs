/*
 * Reads and updates user accounts through ASP.NET Core Identity's UserManager, checks and changes
 * passwords, and emails password-reset links. Lookups go by user name for reading and updating,
 * and by email for the password methods. The password methods also require a confirmed email, and
 * treat an unconfirmed one exactly like a missing user. The reset flow gets a token from Identity,
 * makes it URL-safe, inserts it into a caller-supplied link template, and passes the link to the
 * template builder and the email sender. Every failure is raised as a plain Exception, and several
 * paths rewrap the inner exception's ToString text.
 */
using Pelrobex.Authorization.Data.Models.ViewModels;
using Pelrobex.Authorization.DatabaseManagement.Models;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using Pelrobex.InternalServices.Authorisation.Messenger;
using Microsoft.AspNetCore.WebUtilities;
using Pelrobex.InternalServices.Authorisation.CustomExtensions;

namespace Pelrobex.InternalServices.Authorisation.CustomAuthServices
{
    public class UserManagementService
    {
        private readonly UserManager<ApplicationUser> _userManager;
        private readonly IEmailSender _emailSender;
        private readonly IEmailTemplateBuilder _emailTemplateBuilder;

        public UserManagementService(
            UserManager<ApplicationUser> userManager,
            IEmailSender emailSender
            , IEmailTemplateBuilder emailTemplateBuilder
            )
        {
            _userManager = userManager;
            _emailSender = emailSender;
             _emailTemplateBuilder = emailTemplateBuilder;
        }

        /// <summary>
        /// Builds the view model in two queries: one for the user's account fields and one for role
        /// names. Blank input or an unknown name throws instead of returning null.
        /// </summary>
        public async Task<UserDetailsViewModel> GetUserByNameAsync(string userName)
        {
            if (string.IsNullOrWhiteSpace(userName))
            {
                throw new Exception("Email is required.");
            }

            var user = await _userManager.FindByNameAsync(userName);
            if (user == null)
            {
                throw new Exception($"User with userName '{userName}' not found.");
            }


            // The key is turned into a string so the view model does not depend on the key type.
            var retUser = new UserDetailsViewModel
            {
                Id = user.Id.ToString(),
                UserName = user.UserName,
                Email = user.Email,
                EmailConfirmed = user.EmailConfirmed,
                PhoneNumber = user.PhoneNumber,
                PhoneNumberConfirmed = user.PhoneNumberConfirmed,
                TwoFactorEnabled = user.TwoFactorEnabled,
                AccessFailedCount = user.AccessFailedCount,
                LockoutEnabled = user.LockoutEnabled,
                LockoutEnd = user.LockoutEnd,
                MustChangePassword = user.MustChangePassword
            };


            var roles = await _userManager.GetRolesAsync(user);
            retUser.RoleNames = roles.ToList(); // Map only role names


            return retUser;
        }

        
        /// <summary>
        /// Makes a partial update. Email and phone are overwritten only when the request gives a
        /// non-empty value, so an empty value can never clear them. MustChangePassword is always
        /// copied from the request. The method returns true or throws; it never returns false.
        /// </summary>
        public async Task<bool> UpdateUserAsync(string userName, UserDetails userDetails)
        {
            if (string.IsNullOrEmpty(userName))
                throw new Exception("User ID cannot be empty.");

            var user = await _userManager.FindByNameAsync(userName);
            if (user == null)
                throw new Exception("User doesn't exist.");

            if (!string.IsNullOrEmpty(userDetails.Email))
            {
                user.Email = userDetails.Email;                
            }

            if (!string.IsNullOrEmpty(userDetails.PhoneNumber))
            {
                user.PhoneNumber = userDetails.PhoneNumber;
            }

            user.MustChangePassword = userDetails.MustChangePassword;
           
            var result = await _userManager.UpdateAsync(user);
            if (!result.Succeeded)
                throw new Exception("Failed to update user.");

            return true;
        }

        /// <summary>
        /// resetLinkTemplate is passed to string.Format, so it needs a {0} placeholder where the
        /// token goes, for example "reset?token={0}".
        /// </summary>
        public async Task<bool> ManageForgotPassword(string email, string resetLinkTemplate)
        {
            var user = await _userManager.FindByEmailAsync(email);
            if (user == null || !(await _userManager.IsEmailConfirmedAsync(user)))
            {
                throw new Exception("User doesn't exist.");
            }

            try
            {
                var token = await _userManager.GeneratePasswordResetTokenAsync(user);    
                // The token is UTF-8 encoded and then base64url encoded, so its output holds only
                // letters, digits, '-' and '_'. The EscapeDataString call that follows therefore
                // leaves it unchanged. Recovering the Identity token takes a base64url decode
                // followed by a UTF-8 decode.
                var encodedToken = WebEncoders.Base64UrlEncode(Encoding.UTF8.GetBytes(token));
                var resetLink = string.Format(resetLinkTemplate, Uri.EscapeDataString(encodedToken));
                return await ForgotPasswordSendEmail(email, resetLink, user.UserName);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString() );
            }
        }

        /// <summary>
        /// Checks run in order: the current password, then a similarity check between the old and
        /// new passwords, then Identity's own ChangePasswordAsync validators. Any failure throws.
        /// </summary>
        public async Task<bool> ChangePassword(string email, ChangePasswordRequest changePasswordRequest)
        {
            var user = await _userManager.FindByEmailAsync(email);
            if (user == null || !(await _userManager.IsEmailConfirmedAsync(user)))
            {
                throw new Exception("User doesn't exist.");
            }

            try
            {
                var isPasswordValid = await _userManager.CheckPasswordAsync(user, changePasswordRequest.CurrentPassword);
                if (!isPasswordValid)
                {
                    throw new Exception("Current password is incorrect!");
                }

                if (PasswordSimilarity.IsTooSimilar(changePasswordRequest.CurrentPassword, changePasswordRequest.NewPassword))
                {
                    throw new Exception($"New password must differ from the current password by at least {4} characters.");
                }

                var result = await _userManager.ChangePasswordAsync(user, changePasswordRequest.CurrentPassword, changePasswordRequest.NewPassword);
                if (result.Succeeded)
                {
                    // The change time is stored in UTC through a second save after Identity has
                    // already changed the password.
                    user.LastPasswordChangedDate = DateTime.UtcNow;
                    await _userManager.UpdateAsync(user);
                    return true;
                }

                // Identity's error descriptions are joined with "; " so every reason appears in a
                // single message.
                var errors = string.Join("; ", result.Errors.Select(e => e.Description));
                throw new Exception("Failed to change password: " + errors);
            }
            catch(Exception ex)
            {
                // This catch also receives the exceptions thrown inside the try above. Their full
                // ToString text, including type and stack, becomes the new message.
                throw new Exception(ex.ToString());
            }


        }

        /// <summary>
        /// Sends with the fixed subject "Reset Password" and returns true once the send completes.
        /// Errors are wrapped here and again by ManageForgotPassword, so their text is nested
        /// twice.
        /// </summary>
        private async Task<bool> ForgotPasswordSendEmail(string email, string resetLink, string? userName)
        {
            try
            {
                var emailContent = _emailTemplateBuilder.BuildPasswordResetEmail(userName, resetLink);

                await _emailSender.SendEmailAsync(
                    email,
                    "Reset Password",
                    emailContent);


                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

    }
}
