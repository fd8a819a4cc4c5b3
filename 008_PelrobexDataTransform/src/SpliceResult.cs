/*
 * Carries the outcome of one splice step, read-only from outside and built through its three
 * factories: Success holds the values, NoData holds nothing, and Warning holds a message and the
 * exception behind it.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.Data.Transform
{
    public class SpliceResult
    {
        /// <summary>
        /// Private so that only the factories create results, each setting only the members that
        /// belong to its outcome.
        /// </summary>
        private SpliceResult()
        {
        }

        public SpliceOutcome Outcome { get; private set; }
        public IDictionary<string, object> Values { get; private set; }
        public string Message { get; private set; }
        public Exception Error { get; private set; }

        public static SpliceResult Success(IDictionary<string, object> values)
        {
            return new SpliceResult { Outcome = SpliceOutcome.Success, Values = values };
        }

        public static SpliceResult NoData()
        {
            return new SpliceResult { Outcome = SpliceOutcome.NoData };
        }

        public static SpliceResult Warning(string message, Exception error)
        {
            return new SpliceResult { Outcome = SpliceOutcome.Warning, Message = message, Error = error };
        }
    }
}
