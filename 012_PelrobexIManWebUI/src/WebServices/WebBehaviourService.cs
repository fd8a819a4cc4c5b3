/*
 * WCF service that returns one web behaviour by ID through MediatR, passing NoChildren so the
 * handler leaves child records out of the result.
 */
using MediatR;

using Pelrobex.Data.Repository.WebBehaviours;
using Pelrobex.IManWebUI.WebServices.Interfaces;

using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class WebBehaviourService : IWebBehaviourService
    {
        private readonly IMediator _mediator;

        public WebBehaviourService(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<WebBehaviourDto> GetWebBehaviour(string webBehaveId)
        {
            // The ID string is passed through as given; what an unknown ID returns is up to the
            // handler.
            return await _mediator.Send(new GetWebBehaviourByIdRequest(webBehaveId, GetWebBehaviourOptions.NoChildren));
        }
    }
}
