/*
 * Serves the data service over WCF as one shared instance that takes concurrent calls, keeping one
 * DataServiceManager per job id in a static concurrent dictionary. InitiateTransform creates the
 * job's manager on first use, with its own DataCache and scheduler, and schedules the transform.
 * GetTransformResults reads from that manager and returns an error result if the job has none.
 * CloseSession shuts down every manager and stops tracing.
 */
using System;
using System.Collections.Concurrent;
using System.Security.Permissions;
using System.ServiceModel;
using System.Xml;
using Pelrobex.DataService.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.DataService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class IntManDataService : IIntManDataService
    {
        #region Static Constructor

        /// <summary>
        /// Runs once, before the type is first used, so the dictionary, tracing and assembly
        /// resolution are ready before any service call.
        /// </summary>
        static IntManDataService()
        {
            _dataMgrs = new ConcurrentDictionary<string, DataServiceManager>();

            Tracer.SetupTrace();

            AssemblyResolver.InitialiseAssemblyResolver();
        }

        #endregion Static Constructor

        #region Public Methods

        [PrincipalPermission(SecurityAction.Demand, Role = "Everyone")]
        public bool IsAlive()
        {
            return true;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Everyone")]
        public void InitiateTransform(string jobId, string transformId, XmlDocument jobDefinitionNode)
        {
            // Failures here are caught without being traced or returned to the caller.
            try
            {
                WriteToTrace("InitiateTransform", jobId + " - " + transformId);

GetManager(jobId, jobDefinitionNode).ScheduleTransform(new JobDefinition.JobDefinition(jobDefinitionNode),
                    transformId);
            }
            catch (Exception)
            {

            }
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Everyone")]
        public DataSetResult GetTransformResults(string jobId, string transformId, DataSetFormat dataSetFormat)
        {
            DataSetResult result = null;

            try
            {
                result = GetManager(jobId).GetDataSet(transformId, dataSetFormat);

                var err = "null";

                if (result.ProcessErrors != null)
                {
                    err = result.ProcessErrors.Count == 0 ? "no errors" : result.ProcessErrors[0].ToString();
                }

                WriteToTrace("GetTransformResults", jobId + " - " + transformId + " - Data - " + result.DataSet +
                                                    " - Exception - " + err);
            }
            catch (Exception err)
            {
                WriteToTrace("GetTransformResults", jobId + " - " + transformId + " - Exception - " + err);

                // result is still null when GetManager or GetDataSet threw, or when GetDataSet
                // returned null and reading ProcessErrors threw; only a failure in the trace step
                // reuses the result already fetched.
                result = result ?? new DataSetResult();

                result.ResultProgress = DataSetResultProgress.Error;

                // Newlines in the message become <br> so the error text keeps its line breaks when
                // shown as HTML.
                result.AddTransformException(new TransformProcessException(jobId, transformId,
                    err.Message.Replace(Environment.NewLine, "<br>")));
            }

            return result;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Everyone")]
        public void CloseSession()
        {
            WriteToTrace("CloseSession", "Enter");

            Shutdown();
        }

        /// <summary>
        /// Shuts down the managers of all jobs, not only the caller's.
        /// </summary>
        public void Shutdown()
        {
            foreach (var dsMgr in _dataMgrs.Values)
            {
                dsMgr.Shutdown();
            }

            Tracer.StopTrace();
        }

        #endregion Public Methods

        #region Private Methods

        private DataServiceManager GetManager(string jobId)
        {
            DataServiceManager dsMgr;

            if (_dataMgrs.TryGetValue(jobId, out dsMgr))
            {
                return dsMgr;
            }

            throw new TransformProcessException(String.Format(DataServiceRsrc.DATA_SVC_NOT_INITIALISED, jobId));
        }

        /// <summary>
        /// A TryGetValue hit skips building a DataCache. On a miss, GetOrAdd keeps whichever
        /// manager was added first when two calls race; the other DataCache has still been
        /// constructed and has loaded its files.
        /// </summary>
        private DataServiceManager GetManager(string jobId, XmlDocument jobDefinitionNode)
        {
            DataServiceManager dsMgr;

            if (_dataMgrs.TryGetValue(jobId, out dsMgr))
            {
                return dsMgr;
            }

            return _dataMgrs.GetOrAdd(jobId, new DataServiceManager(jobId, new DataCache(new JobDefinition.JobDefinition(jobDefinitionNode)),
                new TransformProcessScheduler(jobId, new TransformProcessLoader())));
        }

        private void WriteToTrace(string method, string message)
        {
            Tracer.WriteTrace(String.Empty, typeof(IntManDataService).Name, method, message);
        }

#endregion Private Methods

#region Members

        private static ConcurrentDictionary<string, DataServiceManager> _dataMgrs;

        #endregion

    }
}
