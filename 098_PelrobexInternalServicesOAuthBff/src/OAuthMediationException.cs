/*
 * Exception internal to the service for OAuth mediation failures, with the standard message,
 * inner-exception and serialization constructors.
 */
namespace Pelrobex.InternalServices.OAuthBff
{
    [Serializable]
    internal class OAuthMediationException : Exception
    {
        public OAuthMediationException(string message)
            : base(message)
        {
        }

        public OAuthMediationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Needed by [Serializable] so the exception can be rebuilt from SerializationInfo.
        /// </summary>
        protected OAuthMediationException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
