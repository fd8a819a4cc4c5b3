/*
 * Walks an exception's inner-exception chain and returns the first inner exception whose type
 * namespace does not start with "Autofac."; if there is none, it returns the exception it was
 * given.
 */
using System;

namespace Pelrobex.Data.Transform.IOC
{
    public static class AutofacExceptions
    {
        public static Exception Unwrap(this Exception ex)
        {
            Exception root = ex;

            while (ex.InnerException != null)
            {
                ex = ex.InnerException;

                if (!ex.GetType().Namespace.StartsWith("Autofac."))
                {
                   return ex;
                }
            }

            return root;
        }
    }
}
