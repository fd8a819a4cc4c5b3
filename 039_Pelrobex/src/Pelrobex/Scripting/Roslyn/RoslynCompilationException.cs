/*
 * Reports a failed CodeEmitter compile; the message lists the diagnostics, or the message of an
 * exception thrown while emitting.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Scripting.Roslyn;

[Serializable]
public class RoslynCompilationException : Exception
{
    public RoslynCompilationException(string message)
        : base(message)
    {
    }

    public RoslynCompilationException(string message, Exception inner)
        : base(message , inner) 
    {
    }

    /// <summary>
    /// Used when the exception is deserialized.
    /// </summary>
    protected RoslynCompilationException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
