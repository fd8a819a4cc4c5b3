/*
 * Lists the web users either linked or not linked to one endpoint, depending on the request flag,
 * as id and name pairs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.WebUsers;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  public class PermittedWebUsersHandler : IRequestHandler<PermittedWebUsersRequest, IEnumerable<PermittedWebUserDto>>
  {
    private readonly HibernateRepository _repository;

    public PermittedWebUsersHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<IEnumerable<PermittedWebUserDto>> Handle(PermittedWebUsersRequest request, CancellationToken cancellationToken)
    {
      // The flag chooses one of two branches inside a single database query. True keeps users
      // whose endpoints include the id, and false keeps users whose endpoints do not, so the two
      // answers split all users between them.
      var users = await _repository.Query<WebUser>()
        .Where(user => request.SelectedUsers && user.HttpListenerEndpoints.Any(e => e.HttpListenerEndpointId == request.HttpEndpointId)
                       || !request.SelectedUsers && !user.HttpListenerEndpoints.Any(e => e.HttpListenerEndpointId == request.HttpEndpointId))
        .ToListAsync();
      // Name is filled with the user id as well. The projection is lazy and runs when the caller
      // enumerates it.
      return users.Select(user => new PermittedWebUserDto
      {
        UserId = user.WebUserId,
        Name = user.WebUserId
    });
    }
  }
}
