/*
 * Supplies the authorisation handler for a webservice behaviour and caches one handler per
 * authentication id and type. The id falls back to the behaviour id. Cached handlers are reused
 * only while they report the current auth version.
 */
namespace Pelrobex.Data.Transform.Webservice
{
	using System.Collections.Generic;

	using Pelrobex.Utils.Entities;

	/// <summary>
	/// Factory to provide an IHttpAuthorisation for a given IntegrationBehaviour
	/// </summary>
	internal class AuthorisationFactory : IRequestHandlerFactory
	{
		/// <summary>
		/// Lives as long as this factory instance and is not synchronised.
		/// </summary>
		private Dictionary<string, IHttpAuthorisation> _authorisationCache = new Dictionary<string, IHttpAuthorisation>();

		public IHttpExecuteHandler GetHandler(WebserviceBehaviour webserviceBehaviour)
		{
			if (webserviceBehaviour == null)
			{
				return null;
			}

			bool cachable = true;
			var authType = webserviceBehaviour.AuthenticationType;
			var authId = webserviceBehaviour.AuthenticationId;
			// With neither an authentication id nor a behaviour id, nothing can key the cache, so
			// a new handler is built on every call.
			if (string.IsNullOrEmpty(authId))
			{
				authId = webserviceBehaviour.BehaviourId;
				if (string.IsNullOrEmpty(authId))
				{
					cachable = false;
				}
			}

			// The id and the enum name are concatenated; for example, id "abc" with eOAuth20 gives
			// "abceOAuth20".
			string key = authId + authType;
			if (cachable && _authorisationCache.ContainsKey(key))
			{
				// A stale entry is dropped, and a fresh handler is built below and cached in its
				// place.
				if (_authorisationCache[key].IsCurrentAuthVersion)
				{
					return _authorisationCache[key];
				}
				else
				{
					_authorisationCache.Remove(key);
				}
			}

			IHttpAuthorisation authorization = null;
			switch (authType)
			{
				case Pelrobex.Resources.HttpAuthenticationType.eNone:
					return null;

				case Pelrobex.Resources.HttpAuthenticationType.eBasicAuthentication:
					authorization = new HttpBasicAuthentication();
					break;

				case Pelrobex.Resources.HttpAuthenticationType.eOAuth20:
					authorization = new OAuth2Authentication();
					break;

				default:
					return null;
			}

			// A supplied authentication object takes precedence; otherwise the handler initialises
			// itself from the authentication id alone.
			if (webserviceBehaviour.AuthenticationObject != null)
			{
				authorization.Initialise(webserviceBehaviour.AuthenticationObject);
			}
			else
			{
				authorization.Initialise(webserviceBehaviour.AuthenticationId);
			}

			if (cachable)
			{
				_authorisationCache.Add(key, authorization);
			}

			return authorization;
		}
	}
}
