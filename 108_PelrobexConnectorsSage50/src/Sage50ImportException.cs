namespace Pelrobex.Connectors.Sage50
{
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.Serialization;

  /// <summary>
  /// The import exception to indicate that the transform process failed, as expected
  /// </summary>
  [Serializable]
  [ComVisible(false)]
  public class Sage50ImportException : Exception
  {
    /// <summary>
    /// Initializes a new instance of the Sage50ImportException class.
    /// </summary>
    /// <param name="message">The message to use</param>
    public Sage50ImportException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the Sage50ImportException class.
    /// </summary>
    /// <param name="message">The message to use</param>
    /// <param name="inner">The inner exception to use</param>
    public Sage50ImportException(string message, Exception inner)
      : base(message, inner)
    {
    }

    /// <summary>
    /// Initializes a new instance of the Sage50ImportException class.
    /// </summary>
    /// <param name="info">The serialization info to use</param>
    /// <param name="context">The streaming context to use</param>
    protected Sage50ImportException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
