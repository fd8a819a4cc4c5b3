/*
 * Carries one EmailReadStateDto as a MediatR request answered with an EmailReadStateDto, and also
 * implements the IPersistableRequest marker interface.
 */
using MediatR;
using Pelrobex.Data.Model.EmailReadState;

namespace Pelrobex.Data.Repository.EmailReadState
{
    [System.Serializable]
    public class AddUpdateCommand : IRequest<EmailReadStateDto>, IPersistableRequest
    {
        public AddUpdateCommand(EmailReadStateDto emailReadStateDto)
        {
            EmailReadStateDto = emailReadStateDto;
        }

        public EmailReadStateDto EmailReadStateDto { get; }
    }
}
