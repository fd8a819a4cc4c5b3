/*
 * Persistent user entity for NHibernate, built on CRUDDomainObject. Every constructor gives the
 * instance a new random PkId, which the mapper later replaces when copying from a DTO. Identity
 * comparison in the base class is driven by UserId alone. The WorkflowPreferences setter keeps an
 * attached preferences object stamped with this user's UserId. Properties are virtual so
 * NHibernate can proxy them.
 */
namespace Pelrobex.Data.Repository.Membership
{
    using OM;
    using Pelrobex.Data.Repository.Workflow;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public class User : CRUDDomainObject<User>
    {
        /// <summary>
        /// Backing field for WorkflowPreferences, so the setter can stamp the UserId before storing
        /// the object.
        /// </summary>
        private WorkflowUserPreferences _wkflowPref;

        public User()
        {
            this.Initialise();
        }

        /// <summary>
        /// Accepts a session builder for the base class and still runs the same PkId initialisation
        /// as the parameterless constructor.
        /// </summary>
        public User(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            this.Initialise();
        }
       
        public virtual string UserId { get; set; }

        public virtual Guid PkId { get; set; }

        public virtual bool IsAdmin { get; set; }

        public virtual string UserName { get; set; }

        public virtual string Language { get; set; }

        public virtual string Password { get; set; }

        public virtual string Email { get; set; }

        public virtual string PasswordQuestion { get; set; }

        public virtual string PasswordAnswer { get; set; }

        public virtual bool? IsApproved { get; set; }

        public virtual DateTime? LastActivity { get; set; }

        public virtual DateTime? LastLogin { get; set; }

        public virtual DateTime? LastPasswordChanged { get; set; }

        public virtual DateTime? Created { get; set; }

        public virtual bool? LoggedIn { get; set; }

        public virtual bool? LockedOut { get; set; }

        public virtual DateTime? LastLockout { get; set; }

        public virtual int? FailedPasswordAttempts { get; set; }

        public virtual DateTime? FailedPasswordWindowStart { get; set; }

        public virtual int? FailedPasswordAnswerAttempts { get; set; }

        public virtual DateTime? FailedPasswordAnswerWindowStart { get; set; }

        public virtual string ApplicationName { get; set; }

        public virtual string Options { get; set; }

        /// <summary>
        /// Row version that UserMap marks as database-generated, so it is null until the entity has
        /// been saved.
        /// </summary>
        public virtual byte[] Version { get; set; }

        public virtual WorkflowUserPreferences WorkflowPreferences
        {
            get
            {
                return _wkflowPref;
            }
            set
            {
                // Additional safety
                if (value != null)
                {
                    // Copies the user's current UserId at assignment time; if UserId changes
                    // afterwards, the preferences keep the old value until they are assigned
                    // again.
                    value.UserId = this.UserId;
                }
                _wkflowPref = value;
            }
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Uses only UserId as the signature property, so two User instances with the same
            // UserId but different PkId are treated as the same user by the base class.
            return new[] { GetType().GetProperty("UserId") };
        }

        private void Initialise()
        {
            // Runs for every construction, including objects about to be overwritten by the mapper
            // or loaded by NHibernate, so the value is only a default.
            this.PkId = Guid.NewGuid();
        }
    }
}
