using MediatR;
using System;
using System.Data.SqlTypes;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Function
{
    internal class GetByIdHandler : IRequestHandler<GetByIdRequest, Model.Function.FunctionsDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// An Id of zero skips the lookup and leaves the function null, which gives a null result.
        /// </summary>
        public async Task<Model.Function.FunctionsDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
        {
            Functions function = null;
            if (request.FunctionsId != 0)
            { 
                function = await _repository
                    .Retrieve<Functions>(request.FunctionsId, true);
            }

            return function == null ? null : FunctionsMapper.Build(function);
        }

    }
}
