/*
 * Registers every concrete type in an assembly that is assignable to T and carries attribute A.
 * Each one is registered keyed as T, with the key computed by the caller's function from that
 * attribute. The shorter overload scans the assembly that defines T.
 */
using Autofac;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pelrobex.Data.Transform.IOC
{
    public static class AutoFacTypeRegister
    {
        public static void RegisterTypesToIndex<T, A>(this ContainerBuilder containerBuilder, Func<A, Object> expression) where A : Attribute
        {
            RegisterTypesToIndex<T, A>(containerBuilder, typeof(T).Assembly, expression);
        }

        public static void RegisterTypesToIndex<T, A>(this ContainerBuilder containerBuilder, Assembly assembly, Func<A, Object> expression) where A : Attribute
        {
            IEnumerable<Type> subTypes =
                        from t in assembly.GetTypes()
                        where !t.IsAbstract && t.IsAssignableTo<T>() && t.IsDefined(typeof(A), false)
                        select t;
           
            foreach (Type subType in subTypes.ToList())
            {
                // The query has already required A on the type, so First() always finds one. If
                // there are several, only the first returned sets the key.
                var attribute = (A)subType.GetCustomAttributes(typeof(A)).First();

                containerBuilder.RegisterType(subType).Keyed<T>(expression(attribute));
            }
        }
    }
}
