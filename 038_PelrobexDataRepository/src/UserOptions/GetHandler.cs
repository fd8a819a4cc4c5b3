/*
 * Returns the current user's stored options, found by matching UserOpts.UserId against the
 * injected user provider's UserId.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.UserOptions;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.UserOptions
{
    public class GetHandler : IRequestHandler<GetRequest, UserOptionsDto>
    {
        private readonly HibernateRepository _repository;
        private readonly IUserProvider _userProvider;

        public GetHandler(HibernateRepository repository, IUserProvider userProvider)
        {
            _repository = repository;
            _userProvider = userProvider;
        }

        public async Task<UserOptionsDto> Handle(GetRequest request, CancellationToken cancellationToken)
        {
            var data = await _repository.Query<UserOpts>().Where(opts => opts.UserId == _userProvider.UserId)
                .FirstOrDefaultAsync(cancellationToken);

            // When no row exists nothing is inserted, and the caller gets a DTO whose Options is
            // an empty string rather than null; that empty string does not parse as JSON, so
            // UserOptionsValidator rejects it if it is sent back unchanged.
            return data == null ? new UserOptionsDto { Options = string.Empty } : UserOptionsMapper.Build(data);
        }
    }
}
