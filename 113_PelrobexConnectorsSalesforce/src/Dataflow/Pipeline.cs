/*
 * Builds a linear chain of TPL Dataflow blocks that pass messages wrapped in Try<TMessage>. Steps
 * are appended in call order. Each new block is linked to the previous one with completion
 * propagation, so completing the first block eventually completes the last. SendAsync feeds the
 * first block, and Completion exposes the last block's task. All steps, ending with End or
 * HandleCompletion, must be added before messages are sent. Under Abort, one shared
 * TaskCompletionSource is attached to every message, gates further sends, and is set to true when
 * the last block finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    internal class Pipeline<TMessage> where TMessage : BaseMessage
    {
        private readonly eTransformErrorAction _errAction;
        private readonly List<IDataflowBlock> _steps;
        /// <summary>
        /// Created only under Abort and null otherwise. ShouldSend reads it only in the Abort case.
        /// </summary>
        private readonly TaskCompletionSource<bool> _globalCompletion;

        internal Pipeline(eTransformErrorAction errAction = eTransformErrorAction.eTransformErrorActionAbort)
        {
            _errAction = errAction;
            _steps = new List<IDataflowBlock>();
            
            if(_errAction == eTransformErrorAction.eTransformErrorActionAbort)
                _globalCompletion = new TaskCompletionSource<bool>();
        }

        internal async Task SendAsync(TMessage message)
        {
            if(ShouldSend)
            {
                // Takes the first step, which throws if no step has been added yet.
                ITargetBlock<Try<TMessage>> firstStep = _steps[0] as ITargetBlock<Try<TMessage>>;
                Try<TMessage> attempt = Try.FromValue(message, _globalCompletion);
                // Completes once the first block accepts or declines the message. It does not wait
                // for processing.
                await DataflowBlock.SendAsync(firstStep, attempt);
            }
        }

        internal Task Completion
        {
            get
            {
                var lastStep = _steps.Last();

                // The continuation runs however the last block ends, and a new one is attached on
                // each read. TrySetResult makes the repeats harmless.
                lastStep.Completion.ContinueWith(f =>
                {
                    if(_errAction == eTransformErrorAction.eTransformErrorActionAbort && _globalCompletion != null)
                    {
                        _globalCompletion.TrySetResult(true);
                    }                    
                });
                
                return lastStep.Completion;
            }
        }

        internal bool ShouldSend
        {
            get
            {   
                // Under Abort, messages are dropped silently once the shared completion source has
                // been cancelled or faulted. Under other actions every message is sent.
                if(_errAction == eTransformErrorAction.eTransformErrorActionAbort)
                    return (!_globalCompletion.Task.IsCanceled && !_globalCompletion.Task.IsFaulted);
                else
                    return true;
            }
        }
        
        /// <summary>
        /// Only the first block is completed directly. The links pass completion along the chain
        /// once each block drains.
        /// </summary>
        internal void Complete() => _steps[0].Complete();

        internal Pipeline<TMessage> End()
        {
            var lastStep = _steps.Last();
            // A sink that discards results. It gives the last transform a consumer so its output
            // drains and completion reaches a final block.
            var sink = new ActionBlock<Try<TMessage>>(attempt => {});

            var source = lastStep as ISourceBlock<Try<TMessage>>;
            source.LinkTo(sink, LinkOptions);

            _steps.Add(sink);

            return this;
        }

        internal Pipeline<TMessage> End(Action<Try<TMessage>> action)
        {
            var lastStep = _steps.Last();
            var sink = new ActionBlock<Try<TMessage>>(action);

            var source = lastStep as ISourceBlock<Try<TMessage>>;
            source.LinkTo(sink, LinkOptions);

            _steps.Add(sink);

            return this;
        }

        internal Pipeline<TMessage> CPUBoundStep(Func<TMessage, TMessage> stepFunc) => CPUBoundStep<TMessage, TMessage>(stepFunc);

        internal Pipeline<TMessage> CPUBoundStep<TLocalIn, TLocalOut>(Func<TLocalIn, TLocalOut> stepFunc)
        {
            AddTransformStep(stepFunc, CPUBound);
            return this;
        }

        internal Pipeline<TMessage> IOBoundStep(Func<TMessage, TMessage> stepFunc) => IOBoundStep<TMessage, TMessage>(stepFunc);

        internal Pipeline<TMessage> IOBoundStep<TLocalIn, TLocalOut>(Func<TLocalIn, TLocalOut> stepFunc)
        {
            AddTransformStep(stepFunc, IOBound);
            return this;
        }

        internal Pipeline<TMessage> SingleThreadedStep(Func<TMessage, TMessage> stepFunc) => SingleThreadedStep<TMessage, TMessage>(stepFunc);

        internal Pipeline<TMessage> SingleThreadedStep<TLocalIn, TLocalOut>(Func<TLocalIn, TLocalOut> stepFunc)
        {
            AddTransformStep(stepFunc, SingleThreaded);
            return this;
        }

        internal Pipeline<TMessage> HandleCompletion(ITransformAuditController auditController, string transformId) 
            => End(HandleCompletionPrivate(auditController, transformId));

        /// <summary>
        /// Successful attempts are ignored. Under Abort a captured exception is rethrown inside the
        /// sink, which faults the sink and therefore Completion. RejectRecord and Continue drop the
        /// exception.
        /// </summary>
        private Action<Try<TMessage>> HandleCompletionPrivate(ITransformAuditController auditController, string transformId)
        {
            return (Try<TMessage> attempt) =>
            {
                if(attempt.IsException)
                {
                    switch(_errAction)
                    {
                        case eTransformErrorAction.eTransformErrorActionAbort:
                            if(attempt.Exception != null)
                            {
                                attempt.Rethrow();
                            }
                            break;

                        case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        case eTransformErrorAction.eTransformErrorActionContinue:
                            break;
                    }
                }
            };
        }

        /// <summary>
        /// A batch block is allowed only as the very first step. Anywhere else this throws.
        /// </summary>
        private Pipeline<TMessage> AddBatch(int batchSize)
        {
            if(_steps.Count == 0)
            {
                var first = new BatchBlock<Try<TMessage>>(batchSize);
                _steps.Add(first);
            }
            else
            {
                throw new InvalidOperationException("Batches only available at the beggining of a pipeline.");
            }

            return this;
        }

        /// <summary>
        /// TLocalIn must match the previous block's output type. Otherwise the cast yields null and
        /// LinkTo fails. Each item is passed through Try.Map, so the step function runs on the
        /// wrapped value.
        /// </summary>
        private void AddTransformStep<TLocalIn, TLocalOut>(Func<TLocalIn, TLocalOut> stepFunc, ExecutionDataflowBlockOptions options)
        {
            if(_steps.Count == 0)
            {
                var next = new TransformBlock<Try<TLocalIn>, Try<TLocalOut>>(t => t.Map(stepFunc), options);

                _steps.Add(next);
            }
            else
            {
                var lastStep = _steps.Last();
                var next = new TransformBlock<Try<TLocalIn>, Try<TLocalOut>>(t => t.Map(stepFunc), options);

                var source = lastStep as ISourceBlock<Try<TLocalIn>>;
                source.LinkTo(next, LinkOptions);

                _steps.Add(next);
            }
        }

        /// <summary>
        /// Each access builds new options. Example: on 8 processors, up to 8 items run at once, and
        /// output order is not kept.
        /// </summary>
        private ExecutionDataflowBlockOptions CPUBound =>
            new ExecutionDataflowBlockOptions()
            {
                EnsureOrdered = false,
                SingleProducerConstrained = true,
                MaxDegreeOfParallelism = Environment.ProcessorCount
            };

        /// <summary>
        /// Allows four times the processor count, for example 32 on 8 processors, because these
        /// steps mostly wait on network calls.
        /// </summary>
        private ExecutionDataflowBlockOptions IOBound => 
            new ExecutionDataflowBlockOptions()
            {
                EnsureOrdered = false,
                SingleProducerConstrained = true,
                MaxDegreeOfParallelism = Environment.ProcessorCount * 4
            };

        /// <summary>
        /// One item at a time, with output kept in input order.
        /// </summary>
        private ExecutionDataflowBlockOptions SingleThreaded =>
            new ExecutionDataflowBlockOptions()
            {
                EnsureOrdered = true,
                SingleProducerConstrained = true,
                MaxDegreeOfParallelism = 1
            };

        /// <summary>
        /// Completion propagation is what lets Complete on the first block reach the last one.
        /// </summary>
        private DataflowLinkOptions LinkOptions => 
            new DataflowLinkOptions 
            { 
                PropagateCompletion = true 
            };
    }
}
