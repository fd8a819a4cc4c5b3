/*
 * Serializable exception carrying a message and an optional inner exception; the protected
 * constructor rebuilds it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Workflow
{
  [Serializable]
  public class NotAuthorisedException : Exception
  {

    public NotAuthorisedException(string message) : base(message)
    {
    }

    public NotAuthorisedException(string message, Exception inner) : base(message, inner)
    {
    }

    protected NotAuthorisedException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
