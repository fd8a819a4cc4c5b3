/*
 * Returns every stored mail server in its reduced essence form, loading all MailServer rows and
 * mapping each one through SmtpMapper.BuildToEssence.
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
  public class GetAllEssenceRequest : IRequest<IEnumerable<SmtpEssenceDto>>
  { }

  internal class GetAllEssenceHandler : IRequestHandler<GetAllEssenceRequest, IEnumerable<SmtpEssenceDto>>
  {
    private readonly HibernateRepository _repository;

    public GetAllEssenceHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<IEnumerable<SmtpEssenceDto>> Handle(GetAllEssenceRequest request, CancellationToken cancellationToken)
    {
      IEnumerable<MailServer> smtpServers = await _repository.RetrieveAll<MailServer>();
      // Select is deferred, so BuildToEssence runs when the caller enumerates the result rather
      // than inside Handle; an empty table yields an empty sequence.
      return smtpServers.Select(SmtpMapper.BuildToEssence);
    }
  }
}
