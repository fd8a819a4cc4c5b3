/*
 * Lists integration essences (id, description and paused flag) for the first requested number of
 * instances that the current user may see. Administrators see every one of them. Other users see
 * only those whose IntegrationId appears in the integrations permitted for the Security role.
 */
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Repository.Lookups;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Integration;

namespace Pelrobex.Data.Repository.Integration
{
  [Serializable]
  public class GetAllIntegrationEssencesRequest : IRequest<IEnumerable<IntegrationEssenceDto>>
  {
    public GetAllIntegrationEssencesRequest(int integrations)
    {
      Integrations = integrations;
    }
    public int Integrations { get; }
  }

  internal class GetAllIntegrationEssencesHandler : IRequestHandler<GetAllIntegrationEssencesRequest, IEnumerable<IntegrationEssenceDto>>
  {
    private readonly HibernateRepository _repository;
    private readonly IUserProvider _userProvider;
    private readonly UserRolePermissionHelper _userRolePermissionHelper;

    public GetAllIntegrationEssencesHandler(HibernateRepository repository, IUserProvider userProvider, UserRolePermissionHelper userRolePermissionHelper)
    {
      _repository = repository;
      _userProvider = userProvider;
      _userRolePermissionHelper = userRolePermissionHelper;
    }

    public async Task<IEnumerable<IntegrationEssenceDto>> Handle(GetAllIntegrationEssencesRequest request, CancellationToken cancellationToken)
    {
      var integrationInstances = await _repository.RetrieveAll<IntegrationInstance>();
      var permittedIntegrations = new List<IntegrationInstance>();

      // The limit is applied before the permission check, so a non-admin can get fewer than
      // requested. With a limit of 10 and 3 of the first 10 permitted, 3 are returned even if
      // later instances are permitted.
      foreach (var integrationInstance in integrationInstances.Take(request.Integrations))
      {
        if (AccountUtil.IsAdmin(_userProvider))
          permittedIntegrations.Add(integrationInstance);
        else if (_userRolePermissionHelper.PermittedIntegrationsForRole(RoleType.Security).Contains(integrationInstance.IntegrationId))
          permittedIntegrations.Add(integrationInstance);
      }

      return permittedIntegrations.Select(IntegrationInstanceMapper.BuildEssence);
    }
  }
}
