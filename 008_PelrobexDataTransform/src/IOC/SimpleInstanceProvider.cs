/*
 * Gets the next integration instance for a job by sending an increment command through MediatR.
 */
namespace Pelrobex.Data.Transform.IOC
{
    using MediatR;
    using Pelrobex.Data.Model.Integration;
    using Pelrobex.Data.Repository.Integration;
    using Pelrobex.Data.Repository.OM;
    using Pelrobex.Data.Transform;
    using Pelrobex.JobDefinition;
    using System.Threading.Tasks;

    public class SimpleInstanceProvider : IIntegrationInstanceProvider
    {
        /// <summary>
        /// Each call asks for an increment of one.
        /// </summary>
        private const int BATCH_SIZE = 1;

        private readonly IMediator _mediator;

        public SimpleInstanceProvider(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<IntegrationInstanceDto> GetAndIncrement(string jobId)
        {
            try
            {
                return await _mediator.Send(new IncrementInstanceCommand(jobId, BATCH_SIZE));
            }
            catch (NoMatchingEntityException)
            {
                // An unknown job id surfaces as JobDefinitionException naming the id, not as the
                // repository's exception.
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.JOB_REC_INVALID_ID, jobId));
            }
        }
    }
}
