/*
 * Creates or updates an email group from a SimpleEmailGroupDto. Handle looks the group up by Id
 * only when the Id is non-empty. A missing group is built fresh and inserted, while a found one
 * has every DTO field copied onto it before it is updated. Both paths answer with a simple DTO
 * that carries the SMTP server id as stored, without resolving the server. Unlike the database
 * connection handler, the loaded entity is not refreshed before the copy.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.Data.Repository.Smtp;

namespace Pelrobex.Data.Repository.EmailGrp
{
    [Serializable]
    public class AddUpdateCommand : IRequest<SimpleEmailGroupDto>, IPersistableRequest
    {
        public AddUpdateCommand(SimpleEmailGroupDto emailGroupDto)
        {
            EmailGroupDto = emailGroupDto;
        }

        public SimpleEmailGroupDto EmailGroupDto { get; }
    }

    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, SimpleEmailGroupDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<SimpleEmailGroupDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            EmailGroup emailGroupDb = null;
            if (!string.IsNullOrEmpty(request.EmailGroupDto.Id))
            {
                emailGroupDb = await _repository.Retrieve<EmailGroup>(request.EmailGroupDto.Id);
            }

            return emailGroupDb == null
                ? await CreateEmailGroup(request.EmailGroupDto)
                : await UpdateEmailGroup(emailGroupDb, request.EmailGroupDto);
        }

        private async Task<SimpleEmailGroupDto> UpdateEmailGroup(EmailGroup emailGroupDb, SimpleEmailGroupDto emailGroupDto)
        {
            // The mapper mutates and returns the same loaded instance, so the update works on the
            // entity just retrieved.
            var updatedEmailGroup = EmailGroupMapper.Build(_repository, emailGroupDto, emailGroupDb);
            await _repository.Update(updatedEmailGroup);
            return EmailGroupMapper.BuildSimple(updatedEmailGroup);
        }

        private async Task<SimpleEmailGroupDto> CreateEmailGroup(SimpleEmailGroupDto emailGroupDto)
        {
            var emailGroup = EmailGroupMapper.Build(_repository, emailGroupDto);
            await _repository.Insert(emailGroup);
            return EmailGroupMapper.BuildSimple(emailGroup);
        }
    }
}
