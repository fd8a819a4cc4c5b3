/*
 * Loads all MailServer rows and returns them as essence DTOs, the same result shape as
 * GetAllEssenceRequest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Pelrobex.Data.Model.Smtp;

using MediatR;

namespace Pelrobex.Data.Repository.Smtp
{
  [Serializable]
  public class GetAllRequest : IRequest<IEnumerable<SmtpEssenceDto>>
  { }

  internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<SmtpEssenceDto>>
  {
    private readonly HibernateRepository _repository;

    public GetAllHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<IEnumerable<SmtpEssenceDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
    {
      IEnumerable<MailServer> smtpServers = await _repository.RetrieveAll<MailServer>();
      // The mapping is lazy LINQ: each row is converted only when the returned sequence is
      // enumerated, and again on every further enumeration.
      return smtpServers.Select(SmtpMapper.BuildToEssence);
    }
  }
}
