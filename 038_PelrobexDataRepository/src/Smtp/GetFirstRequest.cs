using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Pelrobex.Data.Model.Smtp;

using MediatR;

namespace Pelrobex.Data.Repository.Smtp
{
  [Serializable]
  public class GetFirstRequest : IRequest<SmtpDto>
  { }

  internal class GetFirstHandler : IRequestHandler<GetFirstRequest, SmtpDto>
  {
    private readonly HibernateRepository _repository;

    public GetFirstHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<SmtpDto> Handle(GetFirstRequest request, CancellationToken cancellationToken)
    {
      // Takes the first row in whatever order the query returns; if there are no rows, null is
      // returned.
      MailServer smtpServer = _repository.Query<MailServer>().FirstOrDefault();
      if (smtpServer == null)
      {
        return null;
      }
      return await Task.FromResult(SmtpMapper.Build(smtpServer));
    }
  }
}
