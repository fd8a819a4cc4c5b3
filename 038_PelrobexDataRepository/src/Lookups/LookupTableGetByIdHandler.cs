/*
 * Fetches one lookup table by id and returns it as a LookupTableDto, or null when none exists. For
 * non-administrators it then enforces access. A table with no authorisation records is refused;
 * otherwise at least one record's JobId must be among the integration ids the current user holds
 * under the Lookup role in IntegrationSecurity. A refusal throws a plain Exception.
 */
using MediatR;
using Pelrobex.Data.Repository.LookupAuthorisations;
using Pelrobex.Data.Model.Lookups;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.Resources;
using System.Linq;
using System;



namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupTableGetByIdHandler : IRequestHandler<LookupTableGetByIdRequest, LookupTableDto>
    {
        private readonly HibernateRepository _repository;
        private readonly IUserProvider _userProvider;

        public LookupTableGetByIdHandler(HibernateRepository repository, IUserProvider userProvider)
        {
            _repository = repository;
            _userProvider = userProvider;
        }


        public async Task<LookupTableDto> Handle(LookupTableGetByIdRequest request, CancellationToken cancellationToken)
        {
            // A missing id gives null here. The checks below are skipped for null and null is
            // returned.
            var table = await _repository.Retrieve<LookupTableEntity>(request.Id);

            // This query runs on every call, including when the table is missing, and ToList
            // materialises it before the checks use it.
            var integrationIds = _repository.Query<IntegrationSecurity>().Where(x => x.UserId == _userProvider.UserId && x.RoleId == (int)RoleType.Lookup).Select(a => a.IntegrationInstance.IntegrationId).ToList();

            // Non-admins are refused tables that have no authorisation records at all.
            if (table != null && (table.LookupAuthorisation == null || !table.LookupAuthorisation.Any()) && !AccountUtil.IsAdmin(_userProvider))
            {
                throw new Exception("User does not have access to this lookup table");
            }

            // The user needs any one of the table's JobIds, as in the list handler. Admins skip
            // this check.
            if (table != null && table.LookupAuthorisation != null && !AccountUtil.IsAdmin(_userProvider))
            {
                if (!table.LookupAuthorisation.Values.Any(authorisation => integrationIds.Contains(authorisation.JobId)))
                {
                    throw new Exception("User does not have access to this lookup table");
                }
            }

            return table == null ? null : LookupTableMapper.Build(table);
        }
    }
}
