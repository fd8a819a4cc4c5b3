using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    /// <summary>
    /// The outcome of one pipeline step: a value, or the exception that ended the message. A failure is
    /// also set on the pipeline's shared completion source (when it has one), so later sends stop.
    /// </summary>
    public class Try<T>
    {
        private readonly TaskCompletionSource<bool> _completion;

        private Try(T value, Exception exception, TaskCompletionSource<bool> completion)
        {
            Value = value;
            Exception = exception;
            _completion = completion;
        }

        public T Value { get; }

        public Exception Exception { get; }

        public bool IsException => Exception != null;

        public static Try<T> FromValue(T value, TaskCompletionSource<bool> tcs = null) => new Try<T>(value, null, tcs);

        public static Try<T> FromException(Exception exception, TaskCompletionSource<bool> tcs = null)
        {
            tcs?.TrySetException(exception);
            return new Try<T>(default(T), exception, tcs);
        }

        public static Try<T> Create(Func<T> func, TaskCompletionSource<bool> tcs = null)
        {
            try
            {
                return FromValue(func(), tcs);
            }
            catch (Exception exception)
            {
                return FromException(exception, tcs);
            }
        }

        /// <summary>Runs the step on the value; a failed attempt passes its exception on without running it.</summary>
        public Try<TOut> Map<TOut>(Func<T, TOut> step) =>
            IsException ? Try<TOut>.Failed(Exception, _completion) : Try<TOut>.Create(() => step(Value), _completion);

        public void Rethrow() => ExceptionDispatchInfo.Capture(Exception).Throw();

        private static Try<T> Failed(Exception exception, TaskCompletionSource<bool> tcs) => new Try<T>(default(T), exception, tcs);
    }
}
