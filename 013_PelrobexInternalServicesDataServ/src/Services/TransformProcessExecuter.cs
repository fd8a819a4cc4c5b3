/*
 * Builds the TransactionFactory that runs one TransformJob and returns a finished factory's result
 * as the outer XML of its Data.
 */
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Services;

namespace Pelrobex.InternalServices.DataService.Services
{
    public class TransformProcessExecuter : ITransformProcessExecuter
    {
        private ConfigurationServices _configurationServices;

        public TransformProcessExecuter(ConfigurationServices configurationServices)
        {
            _configurationServices = configurationServices;
        }
        public TransactionFactory GetTransactionFactory(TransactionFactory? parentTransactionFactory, TransformJob transformJob)
        {
            // With a parent factory, the new factory takes the parent's Data as its input; without
            // one, it is built from the definition and configuration alone.
            if (parentTransactionFactory != null)
            {
                return new TransactionFactory(transformJob.TransformDefinition, parentTransactionFactory.Data, _configurationServices);
            }
            else
            {
                return new TransactionFactory(transformJob.TransformDefinition, _configurationServices);
            }
            
        }
        public string GetData(TransactionFactory transactionFactory) => transactionFactory.Data.OuterXml;
    }
}
