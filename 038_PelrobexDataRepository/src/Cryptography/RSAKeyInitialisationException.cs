/*
 * Exception for failures while setting up an RSA key, with constructors for a message, a message
 * plus an inner exception, and serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Repository.Cryptography;

[Serializable]
public class RSAKeyInitialisationException : Exception
{
    public RSAKeyInitialisationException(string message) : base(message)
    {
    }

    public RSAKeyInitialisationException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Rebuilds the exception from serialized data.
    /// </summary>
    protected RSAKeyInitialisationException(
        SerializationInfo info,
        StreamingContext context) : base(info, context)
    {
    }
}
