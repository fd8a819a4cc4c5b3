/*
 * Persistable application user account: login identity, credentials, a password question and
 * answer, approval, lockout and failed-attempt tracking, plus JSON options and optional workflow
 * preferences. The approval, login, lockout, attempt and date fields are nullable, so null stays
 * distinct from false or zero until something assigns a value. UserId is the signature property,
 * while PkId is a separate Guid created at construction. WorkflowPreferences is the only property
 * with logic: it copies this user's UserId onto the preferences object it is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    public class User : CRUDDomainObject<User>
    {
        #region Constructors

        public User()
        {
            Initialise();
        }

        public User(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Properties
        [Description("User Id")]
        public virtual string UserId
        {
            get;
            set;
        }
        [Description("sets a unique Id (this is used for external purposes)")]
        public virtual Guid PkId
        {
            get;
            set;
        }
       
        [Description("Whether or not the user is a global admin, i.e. they have all permissions")]
        public virtual bool IsAdmin
        {
            get;
            set;
        }
        [Description("User name")]
        public virtual string UserName
        {
            get;
            set;
        }
        [Description("Language")]
        public virtual string Language
        {
            get;
            set;
        }
        [Description("User Password")]
        public virtual string Password
        {
            get;
            set;
        }
        [Description("Email")]
        public virtual string Email
        {
            get;
            set;
        }
        [Description("User password question")]
        public virtual string PasswordQuestion
        {
            get;
            set;
        }
        [Description("Password answer")]
        public virtual string PasswordAnswer
        {
            get;
            set;
        }
        [Description("Whether the user has been approved")]
        public virtual bool? IsApproved
        {
            get;
            set;
        }
        [Description("Last activity")]
        public virtual DateTime? LastActivity
        {
            get;
            set;
        }
        [Description("Last login")]
        public virtual DateTime? LastLogin
        {
            get;
            set;
        }
        [Description("Last time the password was changed")]
        public virtual DateTime? LastPasswordChanged
        {
            get;
            set;
        }
        [Description("User created date")]
        public virtual DateTime? Created
        {
            get;
            set;
        }
        [Description("Login status")]
        public virtual bool? LoggedIn
        {
            get;
            set;
        }
        [Description("Signifies whether the user account is locked due to excessive failed login attempts")]
        public virtual bool? LockedOut
        {
            get;
            set;
        }
        [Description("Last account lockout date")]
        public virtual DateTime? LastLockout
        {
            get;
            set;
        }
        [Description("Number of failed passowrd attempts")]
        public virtual int? FailedPasswordAttempts
        {
            get;
            set;
        }
        [Description("Failed account password window start")]
        public virtual DateTime? FailedPasswordWindowStart
        {
            get;
            set;
        }
        [Description("Number of failed answer passowrd attempts")]
        public virtual int? FailedPasswordAnswerAttempts
        {
            get;
            set;
        }
        [Description("Failed answer password window start")]
        public virtual DateTime? FailedPasswordAnswerWindowStart
        {
            get;
            set;
        }
        [Description("Application name")]
        public virtual string ApplicationName
        {
            get;
            set;
        }
        [Description("JSON serialised format")]
        public virtual string Options
        {
            get;
            set;
        }
        [Description("Version Number.")]
        public virtual byte[] Version
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Backing field for WorkflowPreferences. The setter writes it after updating the incoming
        /// object.
        /// </summary>
        WorkflowUserPreferences _wkflowPref;
        [Description("Workflow preferences associated with the user")]
        public virtual WorkflowUserPreferences WorkflowPreferences
        {
            set
            {
                // A null value simply clears the preferences and touches nothing else.
                if (value != null)
                {
                    // The UserId is copied once, at assignment. If UserId changes later, the
                    // preferences keep the old value until they are assigned again, and assigning
                    // before UserId is set copies null.
                    value.UserId = this.UserId;
                }
                _wkflowPref = value;
            }
            get
            {
                return _wkflowPref;
            }
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // UserId alone is returned, so PkId and the other fields are not part of this set.
            return new[]
                {
                    GetType().GetProperty( "UserId" )
                };
        }

        private void Initialise()
        {
            // Only PkId gets a default here. IsAdmin starts false, and every string and nullable
            // field starts null.
            PkId = Guid.NewGuid();
        }
    }
}
