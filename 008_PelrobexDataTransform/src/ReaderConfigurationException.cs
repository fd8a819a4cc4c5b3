/*
 * Internal exception adding nothing to Exception beyond its type. It is serializable and offers
 * message, inner-exception and deserialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class ReaderConfigurationException : Exception
    {
        public ReaderConfigurationException(string message) : base(message)
        {
        }

        public ReaderConfigurationException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ReaderConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
