/*
 * Creates the sample job definitions in a fixed order. CreateSampleJobs builds one creator per
 * sample, each given the shared JobDefinitionLoader and, for two of them, the configuration
 * provider as well. It runs the creators one at a time in array order. The progress callback
 * receives each creator's type name just before that creator's definition is made, so after a
 * failure the last reported name is the creator that failed.
 */
using System;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Model;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    /// <summary>
    /// Creates the sample jobs of this folder, one after another, reporting each by name.
    /// </summary>
    public class SampleDataCreator
    {
        private readonly JobDefinitionLoader _jobDefinitionLoader;
        private readonly IMediator _mediator;
        private readonly IConfigurationProvider _configurationProvider;

        public SampleDataCreator(JobDefinitionLoader jobDefinitionLoader, IMediator mediator, IConfigurationProvider configurationProvider)
        {
            _jobDefinitionLoader = jobDefinitionLoader;
            _mediator = mediator;
            _configurationProvider = configurationProvider;
        }

        public async Task CreateSampleJobs(IProgress<string> progress)
        {
            // Definitions are created and reported in the order of this array, and a new sample
            // runs only once its creator is added here.
            SampleJobCreator[] creators =
            {
                new SampleSage200SOPImport(_jobDefinitionLoader),
                new SampleSage200ExtractJob(_jobDefinitionLoader),
                new SampleSage200SLInvoiceImport(_jobDefinitionLoader),
                new SampleSage200SOPInvoiceImport(_jobDefinitionLoader),
                new SampleSageCRMOpportunityImport(_jobDefinitionLoader),
                new SampleSageCRMExtractJob(_jobDefinitionLoader),
                new SampleAcumaticaGenericInquiryExport(_jobDefinitionLoader),
                new SampleAcumaticaObjectExport(_jobDefinitionLoader),
                new SampleAcumaticaOrderImport(_jobDefinitionLoader),
                new SalesforceSage200CustUpload(_jobDefinitionLoader),
                new SalesforceSage200OppoDownload(_jobDefinitionLoader),
                new SalesforceSage200ProdUpload(_jobDefinitionLoader),
                new SalesforceSage200SupplierUpload(_jobDefinitionLoader),
                new SalesforceSage300CustUpload(_jobDefinitionLoader),
                new SalesforceSage300OppoDownload(_jobDefinitionLoader),
                new SalesforceSage300ProdUpload(_jobDefinitionLoader),
                new SalesforceSage300VendorUpload(_jobDefinitionLoader),
                new WebAPIDocGet(_jobDefinitionLoader, _configurationProvider),
                new WebAPITrack(_jobDefinitionLoader, _configurationProvider),
                new WebAPISage200Get(_jobDefinitionLoader),
                new WebAPISage200Post(_jobDefinitionLoader),
                new WebAPISage300Get(_jobDefinitionLoader),
                new WebAPISage300Post(_jobDefinitionLoader),
                new WebAPISageX3Get(_jobDefinitionLoader),
                new WebAPISageX3Post(_jobDefinitionLoader)
            };
            foreach (SampleJobCreator creator in creators)
            {
                // A null progress skips reporting but still creates every sample, and the text
                // reported is the class name, for example "WebAPITrack".
                progress?.Report(creator.GetType().Name);
                // Each creation is awaited before the next starts, so creators never overlap, and
                // an exception ends the loop and leaves the later samples uncreated.
                await creator.CreateSampleDefinition();
            }
        }
    }
}
