/*
 * An exception type internal to this assembly, with the usual message, inner-exception and
 * serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
  [Serializable]
  internal class IOControllerEOFException : Exception
  {
    public IOControllerEOFException(string message) : base(message) { }

    public IOControllerEOFException(string message, Exception inner) : base(message, inner) { }

    protected IOControllerEOFException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }
}
