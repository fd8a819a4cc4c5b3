/*
 * Reads the single scheduling options row and returns its transfer form, throwing
 * NoMatchingEntityException when no row exists.
 */
using MediatR;
using Pelrobex.Data.Model.SchedulingOptions;
using Pelrobex.Data.Repository.OM;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Repo = Pelrobex.Data.Repository.SchedulingOptions;

namespace Pelrobex.Data.Repository.SchedulingOptions
{
    internal class GetHandler : IRequestHandler<GetRequest, SchedulingOptionsDto>
    {
        #region Private data members

        private readonly HibernateRepository _repository;

        #endregion

        #region Constructors

        public GetHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        #endregion

        #region Methods

        public async Task<SchedulingOptionsDto> Handle(GetRequest request,
           CancellationToken cancellationToken)
        {
            // All rows are read and the first is taken; unlike the save handler, this path does
            // not reject a table holding several rows.
            var dataInDb = await _repository.RetrieveAll<Repo.ScheduleOpts>();

            var data = dataInDb.FirstOrDefault();
            if (data == null)
            {
                throw new NoMatchingEntityException(RepositoryRsrc.SCHEDULINGOPTIONS_NODATA_EXIST_EXCEPTION);
            }

            // The entity is refreshed before mapping, so the returned values are the ones the
            // refresh leaves on it.
            await _repository.RefreshObject<Repo.ScheduleOpts>(data);
            return SchedulingOptionsMapper.Build(data);
        }
        #endregion
    }
}
