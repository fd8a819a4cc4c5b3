/*
 * A WCF service that returns a transform's preview results as a JSON string. It asks the session's
 * designer data service proxy for the results of the given transform in the session's current job,
 * then serializes them. Any exception is instead returned as a serialized DataSetResult in the
 * Error state, carrying the exception's message and its inner exception's message.
 */
using System;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Activation;
using System.ServiceModel;
using Pelrobex.DataService.Model;
using Pelrobex.Data.Transform;
using System.Web.Script.Serialization;

namespace Pelrobex.IManWebUI.PreviewGrid
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class PreviewResultsService : IPreviewResultsService
    {
        #region IPreviewResultsService

        public string GetPreviewResults(string transformId)
        {
            try
            {
                return GetPreviewResult(transformId);
            }
            catch (Exception exc)
            {
                // Errors come back as ordinary JSON with Error progress, so the client reads
                // success and failure the same way.
                return new JavaScriptSerializer().Serialize(CreateDataSetResultError(exc));
            }
        }

        #endregion IPreviewResultsService

        #region private methods

        private string GetPreviewResult(string transformId)
        {
            // MaxJsonLength is set to int.MaxValue so that large result sets serialize instead of
            // failing the serializer's length check.
            var jsSerializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

            // The job id and the proxy both come from the HTTP session, so a request without a
            // loaded job fails here and takes the error path.
            var previewResults = HttpSessionHelper   
                        .DesignerManager
                        .DataServiceProxy
                        .GetTransformResults(HttpSessionHelper.JobDefinition.JobId, transformId, DataSetFormat.JSON);

            var serialized = jsSerializer.Serialize(previewResults);
            
            return serialized;
        }

        #region helper methods

        private DataSetResult CreateDataSetResultError(Exception restartException)
        {
            var dataSetResult = new DataSetResult { ResultProgress = DataSetResultProgress.Error };
            dataSetResult.AddTransformException(new TransformProcessException(restartException.Message));

            // Only one level of inner exception is recorded; deeper ones are left out.
            if (restartException.InnerException != null)
            {
                dataSetResult.AddTransformException(new TransformProcessException(restartException.InnerException.Message));
            }

            return dataSetResult;
        }

        #endregion helper methods

        #endregion private methods
    }
}
