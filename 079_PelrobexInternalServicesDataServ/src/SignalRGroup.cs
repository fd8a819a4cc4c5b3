namespace Pelrobex.InternalServices.DataService.Model
{
    public class SignalRGroup
    {
        private string _signalRGroupName;

        /// <summary>
        /// SignalRGroup that is unique to the tenant/jobId combination
        /// </summary>
        /// <param name="tenantId">Unique client id</param>
        /// <param name="jobId">The id per job</param>
        /// <param name="datasetFormatter">The formatting selected at the ui</param>
        public SignalRGroup(int tenantId, string jobId, DataSetFormat datasetFormatter = DataSetFormat.JSON)
        {
            // For tenant 7, job "a1" and the default format this gives "7_a1_JSON", so one job
            // gets a separate group per format.
            _signalRGroupName = $"{tenantId}_{jobId}_{datasetFormatter}";
        }

        /// <summary>
        /// The group name is fixed at construction and returned unchanged.
        /// </summary>
        public override string ToString() => _signalRGroupName;

      }
}
