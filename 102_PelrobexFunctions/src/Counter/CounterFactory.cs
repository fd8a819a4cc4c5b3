/*
 * Produces formatted sequence numbers for configured counters. CounterFactory loads each counter's
 * settings once through the mediator and keeps one template CounterGenerator per counter id. Each
 * caller gets a fresh copy of that template, bound to its transaction. GetNextSequence first picks
 * a key: the fixed "1", or the result of the counter's script formula. It then asks the mediator
 * for the next number under that key, zero-pads it to the width left after the prefix and suffix,
 * and wraps it in them.
 */
#nullable enable
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Counters;
using Pelrobex.Data.Repository.Counters;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils;

namespace Pelrobex.Functions.Counter
{
    public class CounterFactory
    {
        private readonly IMediator _mediator;

        /// <summary>
        /// Created on first use and keyed by counter id. The generators held here are templates
        /// that are never handed out directly, only copied by ForTransaction.
        /// </summary>
        private readonly Lazy<ConcurrentDictionary<string, CounterGenerator>> _counters =
            new Lazy<ConcurrentDictionary<string, CounterGenerator>>();

        private readonly VBScriptEvaluator _scriptEvaluator;

        public CounterFactory(IMediator mediator, VBScriptEvaluator scriptEvaluator)
        {
            _mediator = mediator;
            _scriptEvaluator = scriptEvaluator;
        }

        public async Task<CounterGenerator> GetCounter(string counterId, Transaction transaction)
        {
            // A miss loads the counter definition, and an unknown id is rejected with
            // InvalidCounterIdException before anything is cached.
            if (!_counters.Value.TryGetValue(counterId, out var findCounter))
            {
                var counter = await _mediator.Send(new GetCounterByIdRequest(counterId));
                ExceptionExtensions.Check<InvalidCounterIdException>(counter != null, FunctionsRsrc.COUNTER_INVALID_COUNTER, counterId);

                // If two callers miss at once, GetOrAdd keeps whichever generator was stored
                // first, so both callers copy the same template.
                findCounter = _counters.Value.GetOrAdd(counterId, new CounterGenerator(counter, _mediator, _scriptEvaluator));
            }

            // Each caller gets its own generator bound to its transaction, and the key formula is
            // evaluated against it.
            return findCounter.ForTransaction(transaction);
        }
    }

    public class CounterGenerator
    {
        private const string DEFAULT_KEY_VALUE = "1";

        private readonly CounterDto _counterDto;
        private readonly string _formatString = string.Empty;
        private readonly IMediator _mediator;
        private readonly int _formatStringLength;

        /// <summary>
        /// Per-instance cache used by EvaluateKey; since each transaction gets a new generator, a
        /// cached key lasts only as long as that generator.
        /// </summary>
        private string? _cachedEvalKey;
        private bool _hasToEvaluateEvalKey;
        private bool _hasCachedEvalKey;

        private VBScriptEvaluator _scriptEvaluator;

        public CounterGenerator(CounterDto counterDto, IMediator mediator, VBScriptEvaluator scriptEvaluator)
        {
            _counterDto = counterDto;
            _mediator = mediator;
            _scriptEvaluator = scriptEvaluator;

            var counterNumericalSize = _counterDto.CounterLength - _counterDto.Prefix.Trim().Length -
                                       _counterDto.Suffix.Trim().Length;

            ExceptionExtensions.Check<CounterGeneratorException>(counterNumericalSize > 0, FunctionsRsrc.COUNTER_INVALID_SETUP_TOO_LONG_EXCEPTION, counterDto.CounterId);
            // Padding the empty string yields one '0' per digit; e.g. CounterLength 10, prefix
            // "AB" and suffix "X" give width 7 and the format "{0:0000000}".
            _formatString = "{0:" + _formatString.PadLeft(counterNumericalSize, '0') + "}";
            _formatStringLength = counterNumericalSize;
        }

        public Transaction? Transaction { get; set; }

        internal CounterGenerator ForTransaction(Transaction transaction)
        {
            return new CounterGenerator(_counterDto, _mediator, _scriptEvaluator) { Transaction = transaction };
        }

        public async Task<string> GetNextSequence(bool readOnly)
        {
            //if we have a key provided we have a lookup per counter.
            var counterKey = _counterDto.EvaluateKey ? EvaluateKey() : DEFAULT_KEY_VALUE;

            var ctr = await GetNextKeyCtr(counterKey, readOnly);

            // A number with more digits than the width is an error rather than being truncated;
            // with width 7, 10000000 throws.
            if (ctr.ToString().Length > _formatStringLength)
            {
                throw new CounterGeneratorException(string.Format(FunctionsRsrc.COUNTER_CTR_TOO_LONG_EXCEPTION, ctr, _formatString, Environment.NewLine));
            }

            var baseCounter = string.Format(_formatString, ctr);

            // Continuing the example, counter value 42 becomes "AB0000042X".
            return _counterDto.Prefix + baseCounter + _counterDto.Suffix;
        }

        private string EvaluateKey()
        {
            if (!_hasCachedEvalKey)
            {
                //if we ever find a match we evaluate each time
                _hasToEvaluateEvalKey = _counterDto.EvaluateFormula.IndexOf(GlobalResources.GLOB_REPLACEMENT_IDENTIFIER) >= 0;

                if (!_hasToEvaluateEvalKey)
                {
                    // A formula without the replacement identifier is treated as constant, so it
                    // is evaluated once and reused on later calls.
                    _cachedEvalKey = _scriptEvaluator.EvaluateInlineStatement(Transaction, _counterDto.EvaluateFormula, "").ToString();
                }

                _hasCachedEvalKey = true;
            }

            if (_hasToEvaluateEvalKey)
            {
                return _scriptEvaluator.EvaluateInlineStatement(Transaction, _counterDto.EvaluateFormula, "").ToString();
            }

            return _cachedEvalKey;
        }


        /// <summary>
        /// The increment itself is done by the command handler, which receives the counter's
        /// starting value and step; readOnly is passed through unchanged.
        /// </summary>
        private async Task<int> GetNextKeyCtr(string counterKey, bool readOnly)
        {
            var nextValue =
                await _mediator.Send(new IncrementCounterCommand(_counterDto.CounterId, counterKey,
                    _counterDto.StartingValue, (int)_counterDto.Step, readOnly));

            return nextValue.NextValue;
        }
    }
}
