/*
 * Thrown by InlineTransactionDocumentPost.Process when posting or scheduling fails, wrapping the
 * cause; the protected constructor rebuilds it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Workflow
{
  [Serializable]
  public class InlineTransactionDocumentPostException : Exception
  {
    public InlineTransactionDocumentPostException(string message) : base(message)
    {
    }

    public InlineTransactionDocumentPostException(string message, Exception inner) : base(message, inner)
    {
    }

    protected InlineTransactionDocumentPostException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
