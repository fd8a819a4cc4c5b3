/*
 * Creates or updates a stored mail server from an SmtpDto through MediatR. Handle looks the server
 * up by EmailId. It then either inserts a new MailServer built from the DTO, or maps the DTO onto
 * the loaded one and updates it. Either way, the saved entity is mapped back to a DTO for the
 * caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Pelrobex.Data.Model.Smtp;
using Pelrobex.Resources;

using MediatR;

namespace Pelrobex.Data.Repository.Smtp
{
  [Serializable]
  public class AddUpdateCommand : IRequest<SmtpDto>, IPersistableRequest
  {
    public AddUpdateCommand(SmtpDto smtpDto)
    {
      SmtpDto = smtpDto;
    }

    public SmtpDto SmtpDto { get; }
  }

  public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, SmtpDto>
  {
    private readonly HibernateRepository _repository;

    public AddUpdateHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<SmtpDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
    {
      // A null or empty EmailId skips the lookup, and a non-empty id with no stored match also
      // falls through to create.
      MailServer smtpServerDb = !string.IsNullOrEmpty(request.SmtpDto.EmailId) ? await _repository.Retrieve<MailServer>(request.SmtpDto.EmailId) : null;
      return smtpServerDb == null ? await CreateSmtpServer(request.SmtpDto) : await UpdateSmtpServer(smtpServerDb, request.SmtpDto);
    }

    private async Task<SmtpDto> UpdateSmtpServer(MailServer smtpServerDb, SmtpDto smtpServerDto)
    {
      // Only a null AccessToken on an Office365 server selects BuildForOAuthUpdate; an empty
      // string still goes through the full Build.
      bool isOAuthUpdateWithoutCredentials = smtpServerDto.Type == SmtpServerType.Office365 && smtpServerDto.AccessToken == null;
      // RefreshObject is awaited on the loaded entity before either mapper writes onto it, so the
      // mapping starts from the state that call leaves.
      await _repository.RefreshObject(smtpServerDb);
      MailServer smtpServer = isOAuthUpdateWithoutCredentials ? SmtpMapper.BuildForOAuthUpdate(smtpServerDto, smtpServerDb) : SmtpMapper.Build(smtpServerDto, smtpServerDb);

      await _repository.Update(smtpServer);
      return SmtpMapper.Build(smtpServer);
    }

    private async Task<SmtpDto> CreateSmtpServer(SmtpDto smtpServerDto)
    {
      MailServer smtpServer = SmtpMapper.Build(smtpServerDto);
      await _repository.Insert(smtpServer);

      return SmtpMapper.Build(smtpServer);
    }
  }
}
