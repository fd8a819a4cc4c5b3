/*
 * Holds one membership user's account data: identity, credentials, contact, approval and lockout
 * state, activity timestamps and failed-attempt counters. It carries data only.
 */
using System.Runtime.Serialization;
using System;

namespace Pelrobex.Data.Model.Membership
{
    [DataContract]
    [Serializable]
    public class UserDto
    {
        public string UserId { get; set; }
        /// <summary>
        /// A Guid key alongside the string UserId; Guid.Empty until set.
        /// </summary>
        public Guid PkId { get; set; }
        public bool IsAdmin { get; set; }
        public string UserName { get; set; }
        public string Language { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string PasswordQuestion { get; set; }
        public string PasswordAnswer { get; set; }
        /// <summary>
        /// Most state members are nullable, so null marks a value never recorded, as distinct from
        /// false or zero.
        /// </summary>
        public bool? IsApproved { get; set; }
        public DateTime? LastActivity { get; set; }
        public DateTime? LastLogin { get; set; }
        public DateTime? LastPasswordChanged { get; set; }
        public DateTime? Created { get; set; }
        public bool? LoggedIn { get; set; }
        public bool? LockedOut { get; set; }
        public DateTime? LastLockout { get; set; }
        /// <summary>
        /// Each attempt counter pairs with a window start time, and both may be null.
        /// </summary>
        public int? FailedPasswordAttempts { get; set; }
        public DateTime? FailedPasswordWindowStart { get; set; }
        public int? FailedPasswordAnswerAttempts { get; set; }
        public DateTime? FailedPasswordAnswerWindowStart { get; set; }
        public string ApplicationName { get; set; }
        public string Options { get; set; }
    }
}
