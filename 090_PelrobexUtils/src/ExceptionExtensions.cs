/*
 * Guard helpers that throw when a condition or argument check fails, plus wrappers that rethrow
 * any delegate exception as a chosen type.
 */
using System;

namespace Pelrobex.Utils
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// T is built through Activator.CreateInstance with one string argument, so T needs a
        /// public constructor taking a single string.
        /// </summary>
        public static void Check<T>(this bool expression, string exceptionMsg) where T : Exception
        {
            if (!expression)
                throw (Exception)(Activator.CreateInstance(typeof(T), exceptionMsg));
        }

        public static void Check<T>(this bool expression, string exceptionMsg, params object[] exceptionParameters) where T : Exception
        {
            if (!expression)
                throw (Exception)(Activator.CreateInstance(typeof(T), string.Format(exceptionMsg, exceptionParameters)));
        }

        public static void CheckArgumentNotNull(this object value, string argument)
        {
            if (value == null)
                throw new ArgumentNullException(argument);
        }

        /// <summary>
        /// Not an extension method, unlike the overload above; it is called through the class name.
        /// </summary>
        public static void CheckArgumentNotNull(object value, string argument, string exceptionMsg, params object[] exceptionParameters)
        {
            if (value == null)
                throw new ArgumentNullException(argument, string.Format(exceptionMsg, exceptionParameters));
        }

        /// <summary>
        /// An empty string also throws ArgumentNullException, not ArgumentException.
        /// </summary>
        public static void CheckArgumentNotEmptyOrNull(string value, string argument)
        {
            if (String.IsNullOrEmpty(value))
                throw new ArgumentNullException(argument);
        }

        /// <summary>
        /// The message still goes through string.Format with no arguments, so any literal braces in
        /// it must be doubled.
        /// </summary>
        public static object CatchAndThrow<TException>(this object item, Func<object, object> fn, string exceptionMsg)  where TException : System.Exception
        {
            return CatchAndThrow<TException>(item, fn, exceptionMsg, new object[0]);
        }

        public static object CatchAndThrow<TException>(this object item, Func<object, object> fn, string exceptionMsg,  params object[] exceptionParameters)  where TException : System.Exception
        {
            try
            {
                return fn(item);
            }
            catch (Exception ex)
            {
                // TException needs a constructor taking a string and an Exception; the caught
                // exception becomes the inner exception.
                throw (TException)(Activator.CreateInstance(typeof(TException), string.Format(exceptionMsg, exceptionParameters), ex));
            }
        }
    }
}
