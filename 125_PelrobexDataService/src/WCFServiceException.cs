/*
 * Serializable exception type. Besides the message and inner-exception constructors, it keeps the
 * protected SerializationInfo constructor that runtime serialization needs to rebuild it.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.DataService
{
  [Serializable]
  public class WCFServiceException : Exception, ISerializable
  {
    public WCFServiceException(string message)
            : base(message)
    {
    }

    public WCFServiceException(string message, Exception inner)
            : base(message, inner)
    {
    }

    protected WCFServiceException(
      SerializationInfo info,
      StreamingContext context)
        : base(info, context)
    {
    }
  }
}
