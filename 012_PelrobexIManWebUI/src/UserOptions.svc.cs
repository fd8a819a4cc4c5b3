using System.ServiceModel.Activation;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Repository.Membership;
using Pelrobex.Membership;

namespace Pelrobex.IManWebUI
{
    // NOTE: If you change the class name "UserOptions" here, you must also update the reference to "UserOptions" in Web.config.
    // NOTE: In order to launch WCF Test Client for testing this service, please select UserOptions.svc or UserOptions.svc.cs at the Solution Explorer and start debugging.
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [System.ServiceModel.ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class UserOptions : IUserOptions
    {
        private readonly IMediator _mediator;
        public UserOptions(IMediator mediator)
        {
            _mediator = mediator;
        }

        /// <summary>
        /// Loads the current user, replaces the whole options string, then saves the user; the
        /// options are stored exactly as sent.
        /// </summary>
        public async Task Save(string options)
        {
            var user = await _mediator.Send(new GetByUserIdRequest(MembershipHelper.GetCurrentUserId()));
            user.Options = options;
            await _mediator.Send(new AddUpdateCommand(user));
        }
    }
}
