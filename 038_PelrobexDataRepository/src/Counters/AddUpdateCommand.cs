/*
 * Creates or updates a counter from a CounterDto sent as a MediatR command, and returns the stored
 * result as a new DTO. AddUpdateHandler looks the counter up by its CounterId, then passes either
 * the loaded entity or nothing to CounterMapper. The mapper copies the DTO onto an entity,
 * HibernateRepository writes it, and the entity is mapped back to a DTO for the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Counters;

namespace Pelrobex.Data.Repository.Counters;

[Serializable]
public class AddUpdateCommand : IRequest<CounterDto>, IPersistableRequest
{
    public AddUpdateCommand(CounterDto counterDto)
    {
        CounterDto = counterDto;
    }

    public CounterDto CounterDto { get; }
}

public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, CounterDto>
{
    private readonly HibernateRepository _repository;

    public AddUpdateHandler(HibernateRepository repository)
    {
        _repository = repository;
    }
    
    /// <summary>
    /// Chooses between insert and update by whether a stored row exists. An empty or null CounterId
    /// skips the lookup and goes straight to creation. A non-empty CounterId that finds no row also
    /// falls through to creation.
    /// </summary>
    public async Task<CounterDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
    {
        Counter counterDb = null;
        
        if (!string.IsNullOrEmpty(request.CounterDto.CounterId))
        {
            counterDb = await _repository.Retrieve<Counter>(request.CounterDto.CounterId);
        }

        if (counterDb == null)
        {
            return await CreateCounter(request.CounterDto);
        }
        else
        {
            return await UpdateCounterEntity(counterDb, request.CounterDto);
        }
    }
    
    private async Task<CounterDto> UpdateCounterEntity(Counter counterDb, CounterDto CounterEntity)
    {
        // Copies the DTO onto the loaded entity, so the update acts on the instance the repository
        // already retrieved.
        var counterEntity = CounterMapper.Build(CounterEntity, counterDb);
        await _repository.Update(counterEntity);
        
        // Maps the written entity back to a DTO rather than echoing the request, so the caller
        // sees the entity's state after the write.
        return CounterMapper.Build(counterEntity);
    }
    
    private async Task<CounterDto> CreateCounter(CounterDto CounterEntity)
    {
        // Here the mapper receives only the DTO and builds a new entity from it.
        var counterEntity = CounterMapper.Build(CounterEntity);
        
        await _repository.Insert(counterEntity);
        
        return CounterMapper.Build(counterEntity);
    }
}
