/*
 * Provides non-generic static shortcuts that forward to Try<T>, so T is inferred from the
 * argument. An optional completion source is passed through unchanged.
 */
using System;
using System.Threading.Tasks;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    public class Try
    {
        public static Try<T> FromException<T>(Exception exception, TaskCompletionSource<bool> tcs = null) => Try<T>.FromException(exception, tcs);

        public static Try<T> FromValue<T>(T value, TaskCompletionSource<bool> tcs = null) => Try<T>.FromValue(value, tcs);

        public static Try<T> Create<T>( Func<T> func, TaskCompletionSource<bool> tcs = null) => Try<T>.Create(func, tcs);

    }
}
