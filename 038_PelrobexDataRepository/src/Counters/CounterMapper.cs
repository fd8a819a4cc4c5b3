/*
 * Converts between Counter entities and CounterDto. The entity-to-DTO direction copies fields as
 * they are. The other two directions replace a null Prefix, Suffix or EvaluateFormula with an
 * empty string to match their not-null columns.
 */
using Pelrobex.Data.Model.Counters;

namespace Pelrobex.Data.Repository.Counters
{
    public static class CounterMapper {
        /// <summary>
        /// TenantId, Version and the key collection are not carried into the DTO.
        /// </summary>
        public static CounterDto Build(Counter counter ) {
            return new CounterDto() {
                CounterId = counter.CounterId,
                Description = counter.Description,
                Prefix = counter.Prefix,
                Suffix = counter.Suffix,
                EvaluateKey = counter.EvaluateKey,
                EvaluateFormula = counter.EvaluateFormula,
                Step = counter.Step,
                StartingValue = counter.StartingValue,
                CounterLength = counter.CounterLength
            };
        }
        public static Counter Build(CounterDto counterDto) {
            return new Counter {
                CounterId = counterDto.CounterId,
                Description = counterDto.Description,
                Prefix = counterDto.Prefix ?? string.Empty,
                Suffix = counterDto.Suffix ?? string.Empty,
                EvaluateKey = counterDto.EvaluateKey,
                EvaluateFormula = counterDto.EvaluateFormula ?? string.Empty,
                Step = counterDto.Step,
                StartingValue = counterDto.StartingValue,
                CounterLength = counterDto.CounterLength
            };
        }
        /// <summary>
        /// Writes the DTO onto an already loaded entity and returns that same instance, while
        /// TenantId, Version and the key map keep their current values. For example, a DTO with a
        /// null Prefix leaves Prefix empty, not null.
        /// </summary>
        public static Counter Build(CounterDto counterDto, Counter counterDb) {
            counterDb.CounterId = counterDto.CounterId;
            counterDb.Description = counterDto.Description;
            counterDb.Prefix = counterDto.Prefix ?? string.Empty;
            counterDb.Suffix = counterDto.Suffix ?? string.Empty;
            counterDb.EvaluateKey = counterDto.EvaluateKey;
            counterDb.EvaluateFormula = counterDto.EvaluateFormula ?? string.Empty;
            counterDb.Step = counterDto.Step;
            counterDb.StartingValue = counterDto.StartingValue;
            counterDb.CounterLength = counterDto.CounterLength;
            return counterDb;
        }
    }
}
