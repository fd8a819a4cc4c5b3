/*
 * Creates or renames a custom property set from a DTO through MediatR. The handler looks the set
 * up by CustomPropertySetId only when that id is non-zero. A zero id leads to inserting a new set,
 * and so does a non-zero id with no matching row. The new set carries only the DTO's Name, so its
 * stored id comes from the insert rather than from the request.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.CustomPropertySets;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    [Serializable]
    public class AddUpdateCommand: IRequest<CustomPropertySetDto>, IPersistableRequest
    {
        public AddUpdateCommand(CustomPropertySetDto customPropertySetDto)
        {
            CustomPropertySetDto = customPropertySetDto;
        }
        
        public CustomPropertySetDto CustomPropertySetDto { get; }
    }

    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, CustomPropertySetDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<CustomPropertySetDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            CustomPropertySet customPropertySetDb = null;
                
            // Zero is treated as "no id yet", so no query is issued for it.
            if(request.CustomPropertySetDto.CustomPropertySetId != 0)
            {
                customPropertySetDb = await _repository.Query<CustomPropertySet>().Where(c => c.CustomPropertySetId == request.CustomPropertySetDto.CustomPropertySetId).FirstOrDefaultAsync();
            }

            if (customPropertySetDb == null)
            {
                var customPropertySet = new CustomPropertySet
                {
                    Name = request.CustomPropertySetDto.Name
                };
                await _repository.Insert(customPropertySet);
                return CustomPropertySetMapper.Build(customPropertySet, false);
            }
            
            // Only Name is copied onto the loaded entity; other DTO fields are ignored on update,
            // just as on insert.
            customPropertySetDb.Name = request.CustomPropertySetDto.Name; 
            await _repository.Update(customPropertySetDb);
            return CustomPropertySetMapper.Build(customPropertySetDb, false);
        }
    }
}
