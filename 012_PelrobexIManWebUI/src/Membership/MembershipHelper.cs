// Missing class (named by the workflow library and the WebForms site, declared nowhere): the signed-in user of the
// current request and that user's record in the product database.
using System.Linq;
using System.Web;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.Membership
{
    public static partial class MembershipHelper
    {
        /// <summary>The name the request's user signed in with (the user's UserId).</summary>
        public static string GetCurrentUserId()
        {
            HttpContext context = HttpContext.Current;
            return context?.User?.Identity?.IsAuthenticated == true ? context.User.Identity.Name : null;
        }

        /// <summary>The stored user record of the signed-in user.</summary>
        public static User GetHibernateUser()
        {
            string userId = GetCurrentUserId();
            return HibernateQuery.Query<User>(SessionBuilderFactory.CurrentBuilder).FirstOrDefault(u => u.UserId == userId);
        }

        /// <summary>The signed-in user's language, else the request's culture. The user forms store the language as its
        /// three-letter code ("ENG"), which names the neutral culture of that language.</summary>
        public static System.Globalization.CultureInfo CurrentUserCulture()
        {
            string language = GetHibernateUser()?.Language;
            if (string.IsNullOrEmpty(language))
                return System.Globalization.CultureInfo.CurrentUICulture;
            return System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures)
                       .FirstOrDefault(c => string.Equals(c.ThreeLetterISOLanguageName, language, System.StringComparison.OrdinalIgnoreCase))
                   ?? System.Globalization.CultureInfo.GetCultureInfo(language);
        }
    }
}
