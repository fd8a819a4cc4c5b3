// Missing class (the object data source of 070's Setup/Users.ascx names it; declared nowhere): the site's users
// (USERS) as membership users, for the user setup grid.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NHibernate.Linq;
using Pelrobex.Data.Repository.Membership;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Membership
{
    [DataObject]
    public class MembershipUserAndProfileODS
    {
        /// <summary>Every user, by user id, or by sortData: a property of the membership user, with " DESC" for descending.</summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public List<PelrobexMembershipUser> GetMembers(string sortData)
        {
            string providerName = System.Web.Security.Membership.Provider.Name;
            var users = SessionBuilderFactory.CurrentBuilder.CurrentSession.Query<User>().OrderBy(u => u.UserId).ToList()
                .Select(u => new PelrobexMembershipUser(providerName, u)).ToList();
            if (string.IsNullOrEmpty(sortData))
                return users;

            string[] sort = sortData.Trim().Split(' ');
            PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(PelrobexMembershipUser))[sort[0]];
            if (property == null)
                return users;
            bool descending = sort.Length > 1 && sort[1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
            return (descending ? users.OrderByDescending(property.GetValue) : users.OrderBy(property.GetValue)).ToList();
        }
    }
}
