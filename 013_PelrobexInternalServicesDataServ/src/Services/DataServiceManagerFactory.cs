/*
 * Hands out a DataServiceManager per job definition by invoking the delegate supplied at
 * construction, so whoever provides that delegate decides how each manager and its dependencies
 * are built.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Services;


namespace Pelrobex.InternalServices.DataService.Services
{
    public class DataServiceManagerFactory : IDataServiceManagerFactory
    {
        private readonly System.Func<JobDefinition.JobDefinition, DataServiceManager> _dataServiceManager;

        public DataServiceManagerFactory(System.Func<JobDefinition.JobDefinition, DataServiceManager> dataServiceManager)
        {
            _dataServiceManager = dataServiceManager;
        }

        public DataServiceManager Get(JobDefinition.JobDefinition jobDefinition) => this._dataServiceManager(jobDefinition);
    }

}
