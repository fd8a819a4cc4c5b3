/*
 * A public exception type with message, inner-exception and serialization constructors; its
 * explicit GetObjectData only forwards to Exception, so it serializes no state of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
  public class OAuthAuthenticationException : Exception, ISerializable
  {
    public OAuthAuthenticationException(string message) : base(message) { }

    public OAuthAuthenticationException(string message, Exception innerException) : base(message, innerException) { }

    protected OAuthAuthenticationException(SerializationInfo info, StreamingContext context) : base(info, context) { }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
