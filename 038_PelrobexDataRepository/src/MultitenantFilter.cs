using FluentNHibernate.Mapping;
using NHibernate;
using NHibernate.Type;
using System.Threading;

namespace Pelrobex.Data.Repository;

public class MultitenantFilter : FilterDefinition
{
    /// <summary>
    /// The NHibernate parameter add must be done once - even for all different threads which will load the database model.
    /// Thats why a static FIELD is used.
    /// 
    /// The AddParameter caches/stores the types in a hashtable and this using the Hashcode of the string for the hash algo (A).
    /// Any newly created string - even when using the same letters will produce a new hashcode.
    /// https://stackoverflow.com/questions/30642072/hash-code-for-identical-strings-is-not-equal-in-c-sharp-net-which-makes-no-sen/30746104#30746104
    /// Hashcodes  are changed even for different versions of .net core.
    /// so the AddParameter cann only be called once (which adds/changes the same hash) for ".NET Core 2.1" and one time in ".NET Core 3.1 & NET 5".
    /// At a later time another call wouls overwrite the first entry which results in an exception for identical TENANTID: 'Repeated column in mapping for entity'
    /// </summary>
    public MultitenantFilter()
    {
        // The flag is per thread, so each new thread that builds mappings registers the filter
        // definition once.
        if (isMultitenantFilterAdded.Value == false)
        {
            // Filter rows on the TENANTID column using an Int32 parameter that the session sets
            // per tenant.
            WithName("multitenant")
                .WithCondition("TENANTID= :TENANTID")
                .AddParameter("TENANTID", NHibernateUtil.Int32);

            isMultitenantFilterAdded.Value = true;
        }
    }
    private static ThreadLocal<bool> isMultitenantFilterAdded = new ThreadLocal<bool>(() => false);
}
