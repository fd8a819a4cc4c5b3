/*
 * Exception raised by AccpacAssemblyLoader.AccpacVersion when the registry key or value is missing
 * or cannot be read as a string. Because it sits in the Sage300 namespace, GenerateAccpacError
 * passes it through unchanged.
 */
using System;

namespace Pelrobex.Connectors45.Sage300
{
    [Serializable]
    public class AccpacDotNotLibraryException : Exception
    {
        public AccpacDotNotLibraryException(string message)
            : base(message)
        {
        }

        public AccpacDotNotLibraryException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected AccpacDotNotLibraryException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

}
