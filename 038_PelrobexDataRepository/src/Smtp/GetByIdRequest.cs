/*
 * Fetches one mail server by id and maps it to a full SmtpDto.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Pelrobex.Data.Model.Smtp;

using MediatR;

namespace Pelrobex.Data.Repository.Smtp
{
  [Serializable]
  public class GetByIdRequest : IRequest<SmtpDto>
  {
    public GetByIdRequest(string smtpServerId)
    {
      SmtpServerId = smtpServerId;
    }

    public string SmtpServerId { get; }
  }

  internal class GetByIdHandler : IRequestHandler<GetByIdRequest, SmtpDto>
  {
    private readonly HibernateRepository _repository;

    public GetByIdHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<SmtpDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
    {
      // Retrieve is given an extra true argument here, unlike in the delete and add-or-update
      // handlers; whatever it returns, null included, is passed straight to SmtpMapper.Build.
      MailServer smtpServer = await _repository.Retrieve<MailServer>(request.SmtpServerId, true);
      return SmtpMapper.Build(smtpServer);
    }
  }
}
