/*
 * Gives the DataServiceManager that handles a given parsed job definition.
 */
using Pelrobex.JobDefinition;

namespace Pelrobex.InternalServices.DataService.Services
{
    public interface IDataServiceManagerFactory
    {
        DataServiceManager Get(JobDefinition.JobDefinition jobDefinition);
    }
}
