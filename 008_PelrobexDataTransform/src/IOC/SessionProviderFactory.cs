/*
 * Holds a job id and design-mode flag so a session can be requested later without passing them
 * again.
 */
namespace Pelrobex.Data.Transform.IOC
{
    using System.Threading.Tasks;

    public class SessionProviderFactory
    {
        private readonly string _jobId;
        private readonly bool _designMode;
        private readonly ISessionProvider _sessionProvider;

        public SessionProviderFactory(string jobId, bool designMode, ISessionProvider sessionProvider)
        {
            _jobId = jobId;
            _designMode = designMode;
            _sessionProvider = sessionProvider;
        }

        public Task<ISession> GetSession()
        {
            // Each call asks the provider for a new session with the stored values.
            return _sessionProvider.GetSession(_jobId, _designMode);
        }
    }
}
