/*
 * Exception for counters whose setup or generated number cannot produce a sequence, such as a
 * prefix and suffix that leave no digits or a number that is too long.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Functions.Counter
{
    [Serializable]
    public class CounterGeneratorException : Exception
    {
        public CounterGeneratorException(string message) : base(message)
        {
        }

        public CounterGeneratorException(string config, Exception inner) : base(string.Empty, inner)
        {
        }

        protected CounterGeneratorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
