/*
 * Asynchronously obtains a session for a job id, in design mode or not.
 */
namespace Pelrobex.Data.Transform.IOC;

using System.Threading.Tasks;

public interface ISessionProvider
{
    Task<ISession> GetSession(string jobId, bool designMode);
}
