// Account-management shapes of the authorisation service's API (manage/users, manage/authenticator,
// api/externallogins), as the UI sends and reads them. The part that declares their sibling namespace
// Pelrobex.Authorization.Data.Models.Responses (046) is where the server (035) would share them from.
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelrobex.Authorization.Data.Models
{
    /// <summary>The outcome of an account operation: success, or the messages of why it failed.</summary>
    public class OperationResult
    {
        public bool IsSuccess { get; set; }

        public List<string> ErrorMessages { get; set; } = new List<string>();

        public static OperationResult Success() => new OperationResult { IsSuccess = true };

        public static OperationResult Failure(params string[] errorMessages) => new OperationResult { IsSuccess = false, ErrorMessages = new List<string>(errorMessages) };

        /// <summary>
        /// A success status is a success; otherwise the body gives the messages: an OperationResult, a
        /// problem's title and errors, or the plain text.
        /// </summary>
        public static async Task<OperationResult> FromResponseAsync(HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
            {
                return Success();
            }
            var body = await response.Content.ReadAsStringAsync();
            try
            {
                using var document = JsonDocument.Parse(body);
                var root = document.RootElement;
                var messages = new List<string>();
                if (root.ValueKind == JsonValueKind.Object)
                {
                    foreach (var property in root.EnumerateObject())
                    {
                        if (string.Equals(property.Name, "errorMessages", System.StringComparison.OrdinalIgnoreCase) && property.Value.ValueKind == JsonValueKind.Array)
                        {
                            foreach (var item in property.Value.EnumerateArray())
                            {
                                messages.Add(item.ToString());
                            }
                        }
                        else if (string.Equals(property.Name, "errors", System.StringComparison.OrdinalIgnoreCase) && property.Value.ValueKind == JsonValueKind.Object)
                        {
                            foreach (var field in property.Value.EnumerateObject())
                            {
                                foreach (var item in field.Value.EnumerateArray())
                                {
                                    messages.Add(item.ToString());
                                }
                            }
                        }
                    }
                    if (messages.Count == 0 && root.TryGetProperty("title", out var title))
                    {
                        messages.Add(title.ToString());
                    }
                }
                if (messages.Count > 0)
                {
                    return Failure(messages.ToArray());
                }
            }
            catch (JsonException)
            {
            }
            return Failure(string.IsNullOrWhiteSpace(body) ? response.ReasonPhrase ?? response.StatusCode.ToString() : body);
        }
    }

    /// <summary>An external sign-in linked to the user.</summary>
    public class UserLoginInfo
    {
        public string LoginProvider { get; set; }

        public string ProviderKey { get; set; }

        public string ProviderDisplayName { get; set; }
    }

    /// <summary>What an authenticator app needs to be set up: the shared key and its otpauth URI.</summary>
    public class EnableAuthenticatorModel
    {
        public string SharedKey { get; set; }

        public string AuthenticatorUri { get; set; }

        public string Code { get; set; }
    }
}

namespace Pelrobex.Authorization.Data.Models.ViewModels
{
    public class UserDetailsViewModel
    {
        public string Id { get; set; }

        public string UserName { get; set; }

        public string Email { get; set; }

        public bool EmailConfirmed { get; set; }

        public string PhoneNumber { get; set; }

        public bool PhoneNumberConfirmed { get; set; }

        public bool TwoFactorEnabled { get; set; }

        public int AccessFailedCount { get; set; }

        public bool LockoutEnabled { get; set; }

        public System.DateTimeOffset? LockoutEnd { get; set; }

        public bool IsLockedOut => LockoutEnd.HasValue && LockoutEnd.Value > System.DateTimeOffset.UtcNow;

        public bool MustChangePassword { get; set; }

        public List<string> RoleNames { get; set; } = new List<string>();
    }

    /// <summary>The signed-in user's own details on the profile page.</summary>
    public class UserDetails
    {
        public string Id { get; set; }

        public string UserName { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }
    }

    /// <summary>The signed-in user's password change, as the authorisation service (035) takes it.</summary>
    public class ChangePasswordRequest
    {
        public string CurrentPassword { get; set; }

        public string NewPassword { get; set; }
    }

    public class ChangePasswordModel
    {
        public string OldPassword { get; set; }

        public string NewPassword { get; set; }

        public string ConfirmPassword { get; set; }
    }

    public class RegisterViewModel
    {
        public string UserName { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }

        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        public List<string> RoleNames { get; set; } = new List<string>();
    }

    public class ClaimViewModel
    {
        public string Type { get; set; }

        public string Value { get; set; }
    }

    /// <summary>One page of a list and where it stands in the whole.</summary>
    public class PagedList<T>
    {
        public List<T> Items { get; set; } = new List<T>();

        public int CurrentPage { get; set; }

        public int PageSize { get; set; }

        public int TotalCount { get; set; }

        public int TotalPages { get; set; }
    }
}

namespace Pelrobex.Authorization.Data.Models.Request
{
    public class GetUsersRequest
    {
        public int CurrentPage { get; set; } = 1;

        public int PageSize { get; set; } = 20;

        public string UsersFilter { get; set; }
    }
}
