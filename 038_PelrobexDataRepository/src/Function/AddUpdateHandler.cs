/*
 * Saves a function DTO. A non-zero Id that finds a stored function updates that function;
 * otherwise a new function is built and inserted. Either path maps the saved entity back to a DTO
 * for the caller.
 */
using FluentValidation;
using MediatR;
using Pelrobex.Data.Model.Function;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Function
{
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, FunctionsDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<FunctionsDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            Functions function = null;
            // An Id of 0 skips the lookup and creates a new function. A non-zero Id that finds
            // nothing also falls through to creation.
            if (request.FunctionsDto.Id != 0)
            { 
                function = await _repository.Retrieve<Functions>(request.FunctionsDto.Id);
            }

            if (function == null)
            {
                return await CreateFunction(request.FunctionsDto);
            }
            return await UpdateFunction(function, request.FunctionsDto);
        }

        private async Task<FunctionsDto> UpdateFunction(Functions functionDb, FunctionsDto functionDto)
        {
            // The loaded function is refreshed before the DTO is copied onto it. The mapper
            // returns that same instance, so Update persists the loaded entity.
            await _repository.RefreshObject(functionDb);
            var function = FunctionsMapper.Build(functionDto, functionDb);
            await _repository.Update(function);
            return FunctionsMapper.Build(function);
        }

        private async Task<FunctionsDto> CreateFunction(FunctionsDto functionDto)
        {
            var function = FunctionsMapper.Build(functionDto);
            await _repository.Insert(function);
            return FunctionsMapper.Build(function);
        }


    }

}
