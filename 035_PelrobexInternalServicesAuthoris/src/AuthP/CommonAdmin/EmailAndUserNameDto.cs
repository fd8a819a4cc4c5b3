using System.ComponentModel.DataAnnotations;
// ReSharper disable UnusedAutoPropertyAccessor.Global

namespace Pelrobex.InternalServices.Authorisation.AuthP.CommonAdmin
{
    /// <summary>
    /// Properties are set only by the constructor. The Required and MaxLength rules apply only
    /// where data annotations are validated, not in the constructor.
    /// </summary>
    public class EmailAndUserNameDto
    {
        /// <summary>
        /// Constructor for an EmailAndUserNameDto
        /// </summary>
        /// <param name="email"></param>
        /// <param name="userName"></param>
        public EmailAndUserNameDto(string email, string userName)
        {
            Email = email;
            UserName = userName;
        }

        /// <summary>
        /// The users email
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        [MaxLength(256)]
        public string Email { get; private set; }

        /// <summary>
        /// If the user has set up a username, this is included
        /// </summary>
        [MaxLength(128)]
        public string UserName { get; private set; }
    }
}
