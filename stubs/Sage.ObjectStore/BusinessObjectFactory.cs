// Stand-in for the Sage 200 SDK's business-object factories (XxxFactory.Factory): CreateNew makes a new object or
// collection of the factory's product type; Fetch... finds a stored object of that type by a field value.
using System;
using System.Linq;

namespace Sage.ObjectStore
{
    public abstract class BusinessObjectFactory
    {
        protected BusinessObjectFactory(params object[] args)
        {
        }

        /// <summary>The product type: the factory's name less "Factory", in any loaded Sage assembly.</summary>
        protected Type ProductType
        {
            get
            {
                string name = GetType().Name.Substring(0, GetType().Name.Length - "Factory".Length);
                return AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.GetName().Name.StartsWith("Sage.", StringComparison.Ordinal))
                    .SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.Name == name && !t.IsAbstract)
                    ?? throw new NotSupportedException($"The Sage 200 stand-in has no product type for {GetType().Name}.");
            }
        }

        protected object Invoke(string member, object[] args)
        {
            Type product = ProductType;
            if (member == "CreateNew")
            {
                return Activator.CreateInstance(product, new object[] { new object[0] });
            }
            if (member.StartsWith("Fetch", StringComparison.Ordinal) && args.Length == 1 && typeof(PersistentObject).IsAssignableFrom(product))
            {
                // Fetch(key): the stored object one of whose fields holds the key.
                object wanted = args[0] is PersistentObject o ? (object)o.StoreKey : args[0];
                return ObjectStoreFiles.Load(product).FirstOrDefault(item => item.Values.Values.Any(v =>
                    v != null && string.Equals((v is PersistentObject p ? p.StoreKey : v).ToString(), wanted?.ToString(), StringComparison.OrdinalIgnoreCase)));
            }
            if (member == "Fetch" && args.Length == 0 && typeof(PersistentObject).IsAssignableFrom(product))
            {
                // Fetch(): the company's one object of its type (a ledger's settings): the stored one, or a new company's.
                return ObjectStoreFiles.Load(product).FirstOrDefault() ?? Activator.CreateInstance(product, new object[] { new object[0] });
            }
            throw new NotSupportedException($"The Sage 200 stand-in does not provide {GetType().Name}.{member}.");
        }
    }
}
