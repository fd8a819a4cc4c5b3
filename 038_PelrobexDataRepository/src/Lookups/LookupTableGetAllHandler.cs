/*
 * Returns every lookup table the current user may see, mapped to LookupTableDto. All tables are
 * loaded first. Administrators receive each one, while other users receive a table only if any of
 * its authorisation records carries a JobId among the integrations that UserRolePermissionHelper
 * permits for the Lookup role. Failures during filtering are rethrown wrapped in a general lookup
 * exception.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository.LookupAuthorisations;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupTableGetAllHandler : IRequestHandler<LookupTableGetAllRequest, IEnumerable<LookupTableDto>>
    {
        private readonly HibernateRepository _repository;
        private readonly IUserProvider _userProvider;
        private readonly UserRolePermissionHelper _userRolePermissionHelper;

        public LookupTableGetAllHandler(HibernateRepository repository, IUserProvider userProvider, UserRolePermissionHelper userRolePermissionHelper)
        {
            _repository = repository;
            _userProvider = userProvider;
            _userRolePermissionHelper = userRolePermissionHelper;
        }


        public async Task<IEnumerable<LookupTableDto>> Handle(LookupTableGetAllRequest request, CancellationToken cancellationToken)
        {
            // This load runs outside the try block, so a failure here reaches the caller
            // unwrapped.
            var allLookUps = await _repository.RetrieveAll<LookupTableEntity>();

            var filteredLookUps = new List<LookupTableEntity>();

            try
            {

                var integrationIds = _userRolePermissionHelper.PermittedIntegrationsForRole(RoleType.Lookup);

                foreach (var lookup in allLookUps)
                {
                    if (AccountUtil.IsAdmin(_userProvider))
                    {
                        filteredLookUps.Add(lookup);
                    }
                    else
                    {
                        // For non-admins, a table whose authorisation collection is null or empty
                        // is left out.
                        if (lookup.LookupAuthorisation != null && lookup.LookupAuthorisation.Any())
                        {
                            foreach (var authorisation in lookup.LookupAuthorisation.Values.ToList())
                            {
                                // Example: with authorisations for JobIds 5 and 9 and permitted
                                // ids {9}, the table is added once, and the break keeps a second
                                // match from adding it again.
                                if (integrationIds.Contains(authorisation.JobId))
                                {
                                    filteredLookUps.Add(lookup);
                                    break; // Once we find a match, no need to check other authorisations
                                }
                            }
                        }
                        else if (AccountUtil.IsAdmin(_userProvider))
                        {
                            filteredLookUps.Add(lookup);
                        }
                    }
                }

                // Select is deferred, so LookupTableMapper.Build runs only when the caller
                // enumerates the result, after this try block has exited; mapping errors are
                // therefore not wrapped.
                return filteredLookUps.Select(LookupTableMapper.Build);
            }
            catch (Exception exception)
            {
                throw new Exception(RepositoryRsrc.LOOKUP_GENERAL_EXCEPTION, exception);
            }
        }
    }
}
