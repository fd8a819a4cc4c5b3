/*
 * Exception raised when the current user cannot be resolved, with message, inner-exception and
 * serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.InternalServices.Client;


[Serializable]
public class UserProviderException : Exception, ISerializable
{

    public UserProviderException(string message) : base(message)
    {

    }

    public UserProviderException(string message, Exception inner) : base(message, inner)
    {

    }

    /// <summary>
    /// Rebuilds the exception from serialized data.
    /// </summary>
    protected UserProviderException(SerializationInfo info,
        StreamingContext context) : base(info, context)
    {
    }


}
