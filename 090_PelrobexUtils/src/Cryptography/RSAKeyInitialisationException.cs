using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Cryptography
{
    /// <summary>
    /// The RSA key pair cannot be initialised, for example because one is already stored.
    /// </summary>
    [Serializable]
    public class RSAKeyInitialisationException : Exception
    {
        public RSAKeyInitialisationException(string message)
            : base(message)
        {
        }

        public RSAKeyInitialisationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected RSAKeyInitialisationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
