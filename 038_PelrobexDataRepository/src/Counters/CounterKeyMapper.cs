/*
 * Copies fields between CounterKey entities and CounterKeyDto objects in both directions. It can
 * also update an already loaded entity in place.
 */
using Pelrobex.Data.Model.Counters;

namespace Pelrobex.Data.Repository.Counters;

public static class CounterKeyMapper
{
    public static CounterKeyDto Build(CounterKey counterKey)
    {
        // Carries Id out to the DTO, which the two builders that read from a DTO never read back.
        return new CounterKeyDto
        {
            Id = counterKey.Id,
            CounterId = counterKey.CounterId,
            Key = counterKey.Key,
            NextValue = counterKey.NextValue
            
        };
    }

    public static CounterKey Build(CounterKeyDto counterKeyDto)
    {
        // A new entity keeps Id at 0 and Version at null, since the mapper copies only the counter
        // id, the key and the next value.
        return new CounterKey
        {
            CounterId = counterKeyDto.CounterId,
            Key = counterKeyDto.Key,
            NextValue = counterKeyDto.NextValue
        };
    }
    
    /// <summary>
    /// Overwrites fields on the given entity and returns that same instance, so its Id, Version and
    /// Counter link stay as they were.
    /// </summary>
    public static CounterKey Build(CounterKeyDto counterKeyDto, CounterKey counterKeyDb)
    {
        counterKeyDb.CounterId = counterKeyDto.CounterId;
        counterKeyDb.Key = counterKeyDto.Key;
        counterKeyDb.NextValue = counterKeyDto.NextValue;
        
        return counterKeyDb;
    }
}
