/*
 * MediatR handler for GetAllRequest that loads every EmailServer through HibernateRepository and
 * maps each one to a PopEssenceDto.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Pop;

namespace Pelrobex.Data.Repository.Pop
{
    class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<PopEssenceDto>>
    {
        private readonly HibernateRepository _repository;
        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }
        public async Task<IEnumerable<PopEssenceDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            var dos = await _repository.RetrieveAll<EmailServer>();
            // Select is lazy, so mapping and password decryption run only when the caller
            // enumerates the result, against the list already loaded here.
            return dos.Select(PopServerMapper.BuildToEssence);
        }
    }
}
