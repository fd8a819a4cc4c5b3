using Pelrobex.Data.Repository.Integration;
using Pelrobex.Data.Repository.Lookups;

namespace Pelrobex.Data.Repository;

public class UserRolePermissionHelper
{
    private readonly HibernateRepository _repository;
    private readonly IUserProvider _userProvider;

    public UserRolePermissionHelper(HibernateRepository repository, IUserProvider userProvider)
    {
        _repository = repository;
        _userProvider = userProvider;
    }

    // get a list of integrationIds that the related user has permission to read
    public List<string> PermittedIntegrationsForRole(RoleType roleType)
    {
        if (_userProvider.IsAdmin())
        {
            // if user is Admin all integrations will be permitted
            return [.. _repository.Query<IntegrationInstance>().Select(x => x.IntegrationId)];
        }
        else
        {
            // Non-admins get only integrations explicitly granted to this user for the given role,
            // filtered by tenant through the instance.
            return [.. _repository.Query<IntegrationSecurity>()
                .Where(x => x.UserId == _userProvider.UserId && x.RoleId == (int)roleType)
                .Select(a => a.IntegrationInstance!.IntegrationId)];
        }
    }
}
