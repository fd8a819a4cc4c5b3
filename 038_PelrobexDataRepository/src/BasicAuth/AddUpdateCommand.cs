/*
 * Carries a BasicAuthDto through MediatR as a request answered with a BasicAuthDto, and implements
 * IPersistableRequest and IValidatorRequest.
 */
using MediatR;
using Pelrobex.Data.Model.BasicAuth;
using System;

namespace Pelrobex.Data.Repository.BasicAuth
{
    [Serializable]
    public class AddUpdateCommand : IRequest<BasicAuthDto>, IPersistableRequest, IValidatorRequest {
   
        public AddUpdateCommand(BasicAuthDto basicAuthDto) {
            BasicAuthDto = basicAuthDto;
        }

        public BasicAuthDto BasicAuthDto { get;}
    }
}
