/*
 * Reads the web user before letting the delete run. Then, only if the delete reported success and
 * the user was OAuth 2.0 with a UserToken, it asks the partner client to remove the partner keyed
 * by that token.
 */
using System;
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
	// MediatR pipeline that cascades the OpenIddict partner client delete when a WebUser whose transport is
	// HttpListener is removed. Registered on the DeleteCommand so the local web-user delete and the
	// Authorisation-side cleanup stay together.
	public class WebUserPartnerCascadePipeline : IPipelineBehavior<DeleteCommand, bool>
	{
		private readonly IHttpListenerPartnerClient _partnerClient;
		private readonly IMediator _mediator;
		private readonly ILogger<WebUserPartnerCascadePipeline> _logger;

		public WebUserPartnerCascadePipeline(
			IHttpListenerPartnerClient partnerClient,
			IMediator mediator,
			ILogger<WebUserPartnerCascadePipeline> logger)
		{
			_partnerClient = partnerClient;
			_mediator = mediator;
			_logger = logger;
		}

		public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken, RequestHandlerDelegate<bool> next)
		{
			WebUserDto? webUserSnapshot = null;
			// An empty WebUserId skips the lookup, which leaves the snapshot null and so skips the
			// cascade.
			if (!string.IsNullOrEmpty(request.WebUserId))
			{
				// This must happen before next(), because after the delete the row can no longer
				// be read to find its token and authentication type.
				webUserSnapshot = await _mediator.Send(new GetByIdRequest(request.WebUserId), cancellationToken);
			}

			// Runs the remaining pipeline and the actual delete handler.
			var deleted = await next();

			if (deleted && webUserSnapshot is not null && webUserSnapshot.HttpAuthenticationType == HttpAuthenticationType.eOAuth20 && !string.IsNullOrEmpty(webUserSnapshot.UserToken))
			{
				_logger.LogInformation(
					"Cascading OpenIddict partner delete for WebUser {WebUserId} (clientId {ClientId})",
					webUserSnapshot.WebUserId,
					webUserSnapshot.UserToken);

				// Any exception here reaches the caller, although the local delete has already
				// taken effect.
				await _partnerClient.DeletePartner(webUserSnapshot.UserToken, cancellationToken);
			}

			return deleted;
		}
	}
}
