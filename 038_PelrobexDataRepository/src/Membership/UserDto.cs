namespace Pelrobex.Data.Repository.Membership
{
    using System;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Front End data transfer object
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserDto
    {
        /// <summary>
        ///     Gets or sets the UserId.
        /// </summary>
        public String UserId
        {
            // Members carry no DataMember, so with DataContract on the class a data-contract
            // serializer writes none of them; binary serialization still includes all fields.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the PkID.
        /// </summary>
        public Guid PkId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is admin.
        /// </summary>
        /// <value><c>true</c> if this instance is admin; otherwise, <c>false</c>.</value>
        public Boolean IsAdmin
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the UserName.
        /// </summary>
        public String UserName
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Language.
        /// </summary>
        /// <value>The Language.</value>
        public String Language
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public String Password
        {
            // Held as a plain string in this object.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Email.
        /// </summary>
        public String Email
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Password Question.
        /// </summary>
        public String PasswordQuestion
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Password Answer.
        /// </summary>
        public String PasswordAnswer
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether IsApproved .
        /// </summary>
        /// <value><c>true</c> if this instance is approved; otherwise, <c>false</c>.</value>
        public Boolean? IsApproved
        {
            // Nullable, so unset differs from false.
            get;
            
            set;
        }

        /// <summary>
        ///     Gets or sets the LastActivity.
        /// </summary>
        public DateTime? LastActivity
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the LastLogin.
        /// </summary>
        public DateTime? LastLogin
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the LastPasswordChanged.
        /// </summary>
        public DateTime? LastPasswordChanged
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Created DateTime.
        /// </summary>
        public DateTime? Created
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether LoggedIn.
        /// </summary>
        public Boolean? LoggedIn
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether it is Locked Out.
        /// </summary>
        /// <value><c>true</c> if this instance is locked out; otherwise, <c>false</c>.</value>
        public Boolean? LockedOut
        {
            get;
            
            set;
        }

        /// <summary>
        ///     Gets or sets the LastLockout.
        /// </summary>
        /// <value>The last lockout.</value>
        public DateTime? LastLockout
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the FailedPasswordAttempts.
        /// </summary>
        public Int32? FailedPasswordAttempts
        {
            // Null means not loaded, not zero attempts.
            get;
            
            set;
        }

        /// <summary>
        ///     Gets or sets the FailedPasswordWindowStart.
        /// </summary>
        public DateTime? FailedPasswordWindowStart
        {
            // Nullable dates below are null when the event never happened or was not loaded.
            get;
            
            set;
        }

        /// <summary>
        ///     Gets or sets the FailedPasswordAnswerAttempts.
        /// </summary>
        public Int32? FailedPasswordAnswerAttempts
        {
            get;
            
            set;
        }

        /// <summary>
        ///     Gets or sets the FailedPasswordAnswerWindowStart.
        /// </summary>
        public DateTime? FailedPasswordAnswerWindowStart
        {
            get;
            
            set;
        }
        
        public String ApplicationName
        {
            get;
            
            set;
        }

        /// <summary>
        /// User Options
        /// </summary>
        public String Options
        {
            // Free-form text; its format is not defined here.
            get;
            
            set;
        }
    }
}
