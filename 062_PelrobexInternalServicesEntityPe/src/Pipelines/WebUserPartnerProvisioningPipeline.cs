using System.Net;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.Logging;
using Pelrobex.Data.Model.WebUsers;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.InternalServices.EntityPersistence.Services;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.EntityPersistence.Pipelines
{
	// MediatR pipeline that mints OpenIddict partner credentials when a WebListener-transport WebUser is saved.
	// Wraps the AddUpdate handler, post-processes the persisted DTO, calls Authorisation to provision the
	// partner by clientId == WebUser.UserToken, and overlays the OAuth2Credentials block. A provisioning
	// failure is logged and reported via OAuth2ProvisionError instead of failing the whole save so the operator
	// can use the explicit "Regenerate" button afterwards.
	public class WebUserPartnerProvisioningPipeline : IPipelineBehavior<AddUpdateCommand, WebUserDto>
	{
		private readonly IHttpListenerPartnerClient _partnerClient;
		private readonly ILogger<WebUserPartnerProvisioningPipeline> _logger;

		public WebUserPartnerProvisioningPipeline(
			IHttpListenerPartnerClient partnerClient,
			ILogger<WebUserPartnerProvisioningPipeline> logger)
		{
			_partnerClient = partnerClient;
			_logger = logger;
		}

		public async Task<WebUserDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken, RequestHandlerDelegate<WebUserDto> next)
		{
			// Runs the save first. Provisioning only ever decorates an already persisted result
			// and never blocks the save.
			var saved = await next();

			// Only WebListener-transport rows with a populated UserToken get an OpenIddict partner.
			if (saved is null || saved.HttpAuthenticationType != HttpAuthenticationType.eOAuth20 || string.IsNullOrEmpty(saved.UserToken))
			{
				// A null result is passed straight through despite the non-null return type.
				return saved!;
			}

			try
			{
				// The UserToken is used as the clientId and the WebUserId as the display name.
				var partner = await _partnerClient
					.ProvisionPartner(saved.UserToken!, saved.WebUserId, cancellationToken);

				if (partner is not null)
				{
					saved.OAuth2Credentials = partner;
				}
				// A null partner indicates the OpenIddict client for this clientId already exists -- left
				// as-is. The credentials block stays null on the response; the WebUser save is unaffected.
			}
			catch (HttpListenerPartnerClientException ex)
			{
				// Any provisioning failure is logged and recorded on the DTO. The method still
				// returns the saved user and does not rethrow.
				_logger.LogWarning(
					ex,
					"OAuth2 partner provisioning failed for WebUser {WebUserId} (clientId {ClientId})",
					saved.WebUserId,
					saved.UserToken);

				// Surface enough detail to the UI for the operator to understand what they need to do:
				// 403 means this caller cannot provision partners (regenerate as admin), anything else is
				// a transport / unexpected error so we render the raw reason alongside a Regenerate hint.
				saved.OAuth2ProvisionError = ex.StatusCode == HttpStatusCode.Forbidden
					? "Admin permission required to provision OAuth2 partner credentials. The web user was saved; ask an administrator to regenerate the secret."
					: $"Failed to provision OAuth2 partner credentials: {ex.Message}. The web user was saved; use Regenerate to issue a secret.";
			}
			catch (System.Exception ex)
			{
				// Catches anything else, including cancellation, so even an aborted request
				// returns the saved user with an error message.
				_logger.LogWarning(ex, "Unexpected error provisioning OAuth2 partner for WebUser {WebUserId} (clientId {ClientId})", saved.WebUserId, saved.UserToken);
				saved.OAuth2ProvisionError = $"Failed to provision OAuth2 partner credentials: {ex.Message}. The web user was saved; use Regenerate to issue a secret.";
			}

			return saved;
		}
	}
}
