/*
 * Serializable exception carrying a message and an optional inner exception; the protected
 * constructor rebuilds it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Workflow
{
  [Serializable]
  public class WorkflowDocumentInterchangeException : Exception
  {
    public WorkflowDocumentInterchangeException(string message) : base(message)
    {
    }

    public WorkflowDocumentInterchangeException(string message, Exception inner) : base(message, inner)
    {
    }

    protected WorkflowDocumentInterchangeException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
