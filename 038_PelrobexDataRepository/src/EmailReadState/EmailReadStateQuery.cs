/*
 * Returns the first read state whose JobId and TfmHash both match, or null when none does.
 */
using System.Linq;

namespace Pelrobex.Data.Repository.EmailReadState
{
    internal static class EmailReadStateQuery
    {
        public static EmailReadStateEntity ByNode(HibernateRepository repository, string jobId, string tfmHash)
        {
            return repository.Query<EmailReadStateEntity>().Where(state => state.JobId == jobId && state.TfmHash == tfmHash).FirstOrDefault();
        }
    }
}
