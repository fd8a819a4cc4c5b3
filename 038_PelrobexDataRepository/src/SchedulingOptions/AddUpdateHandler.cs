/*
 * Saves the scheduling options, which are kept as at most one row. The handler reads all rows and
 * refuses to go on when more than one exists. It then updates the single row, or inserts a new one
 * when none exists. Both paths return a DTO rebuilt from the saved entity.
 */
using MediatR;
using Pelrobex.Data.Model.SchedulingOptions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.SchedulingOptions
{
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, SchedulingOptionsDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<SchedulingOptionsDto> Handle(AddUpdateCommand request,
            CancellationToken cancellationToken)
        {
            var existingData = await _repository.RetrieveAll<Repository.SchedulingOptions.ScheduleOpts>();
            // More than one row throws before any write, so this handler never changes the table
            // while it holds duplicates.
            if (existingData.Count > 1)
            {
                throw new Exception(RepositoryRsrc.SCHEDULINGOPTIONS_MORE_THAN_ONE_RECORD);
            }
            Repository.SchedulingOptions.ScheduleOpts existingDataDb = existingData.FirstOrDefault();

            // A nonzero DTO Id must match the stored row's Id, while zero is accepted and means
            // the one row. For example, with row Id 1 stored, DTO Id 0 or 1 updates it and DTO Id
            // 2 throws.
            if(existingDataDb != null && request.SchedulingOptionsDto.Id != 0 && existingDataDb.Id != request.SchedulingOptionsDto.Id)
            {
                throw new Exception(RepositoryRsrc.SCHEDULINGOPTIONS_NO_MATCHING_DATA);
            }

            // With no row stored, the DTO is inserted as given, Id included, even when that Id is
            // zero.
            SchedulingOptionsDto data = existingDataDb != null ? await UpdateData(existingDataDb, request.SchedulingOptionsDto)
                 : await CreateData(request.SchedulingOptionsDto);

            return data;
        }

        private async Task<SchedulingOptionsDto> UpdateData(SchedulingOptions.ScheduleOpts dataDb,
            SchedulingOptionsDto dataDto)
        {
            await _repository.RefreshObject<Repository.SchedulingOptions.ScheduleOpts>(dataDb);

            Repository.SchedulingOptions.ScheduleOpts dataInDb = SchedulingOptionsMapper.Build(dataDto, dataDb);
            await _repository.Update<Repository.SchedulingOptions.ScheduleOpts>(dataInDb);

            return SchedulingOptionsMapper.Build(dataInDb);
        }

        private async Task<SchedulingOptionsDto> CreateData(SchedulingOptionsDto dataDto)
        {
            Repository.SchedulingOptions.ScheduleOpts dataDb = SchedulingOptionsMapper.Build(dataDto);
            await _repository.Insert<Repository.SchedulingOptions.ScheduleOpts>(dataDb);

            return SchedulingOptionsMapper.Build(dataDb);
        }
    }
}
