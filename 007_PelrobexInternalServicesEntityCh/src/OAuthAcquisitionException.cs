namespace Pelrobex.InternalServices.EntityCheck;
/// <summary>
/// Class OAuthAcquisitionException.
/// Implements the <see cref="System.Exception" />
/// </summary>
/// <seealso cref="System.Exception" />
public class OAuthAcquisitionException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OAuthAcquisitionException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public OAuthAcquisitionException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OAuthAcquisitionException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="inner">The inner.</param>
    public OAuthAcquisitionException(string message, Exception inner) : base(message, inner)
    {
    }
}
