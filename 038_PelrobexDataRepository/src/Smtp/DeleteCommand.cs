/*
 * Deletes a stored mail server by id through MediatR and reports whether anything was removed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using MediatR;

namespace Pelrobex.Data.Repository.Smtp
{
  [Serializable]
  public class DeleteCommand : IRequest<bool>, IPersistableRequest
  {
    public DeleteCommand(string smtpServerId)
    {
      SmtpServerId = smtpServerId;
    }

    public string SmtpServerId { get; }
  }

  public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
  {
    private readonly HibernateRepository _repository;

    public DeleteHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
    {
      MailServer smtpServer = await _repository.Retrieve<MailServer>(request.SmtpServerId);
      // An unknown id is not an error: the handler returns false and never calls Delete, while
      // true means Delete was awaited without throwing.
      if (null == smtpServer)
      {
        return false;
      }

      await _repository.Delete(smtpServer);

      return true;
    }
  }
}
