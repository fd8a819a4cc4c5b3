/*
 * Pauses or resumes an integration by setting IsPaused on its stored instance and saving it. It
 * returns false when the id is not found. Any exception during retrieval or update is caught and
 * also gives false, so callers learn of failure only from the boolean.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Repository.Monitor;
using System.Linq;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.Data.Model.Integration;

namespace Pelrobex.Data.Repository.Integration
{
    internal class IntegrationScheduleStateHandler : IRequestHandler<IntegrationScheduleStateRequest, bool>
    {
        private readonly HibernateRepository _repository;
        public IntegrationScheduleStateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }
        public async Task<bool> Handle(IntegrationScheduleStateRequest request, CancellationToken cancellationToken)
        {
            try
            {
                var answer = await _repository.Retrieve<IntegrationInstance>(request.StateUpdate.IntegrationId);
                if (answer == null) return false;
                answer.IsPaused = request.StateUpdate.IsPaused;
                await _repository.Update(answer);
                var monitors = _repository.Query<MonitorEntity>().Where(m => m.JobId == request.StateUpdate.IntegrationId);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
