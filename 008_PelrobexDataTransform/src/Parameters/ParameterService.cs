/*
 * Supplies two custom replacements for a job run: the last successful run date and the job id. If
 * the session still holds the SQL minimum date, the current time is used in place of the run date.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using Pelrobex.JobDefinition;

namespace Pelrobex.Data.Transform.Parameters
{
    public class ParameterService: IParameterService
    {
        private readonly ISession _session;

        public ParameterService(ISession session)
        {
            _session = session;
        }
        /// <summary>
        /// Builds a new list on each call from the session's current values.
        /// </summary>
        public List<TransformTaskFieldReplacement> GetParameters() => new List<TransformTaskFieldReplacement>()
        {
            new TransformTaskFieldReplacement { IsCustomReplacement = true, FieldId = ParameterReaderTransformAdapter.LAST_RUN_FLD_ID, Value = _session.LastSuccessRundate == (DateTime)SqlDateTime.MinValue ? DateTime.Now : _session.LastSuccessRundate },
            new TransformTaskFieldReplacement { IsCustomReplacement = true, FieldId = ParameterReaderTransformAdapter.JOB_ID_FLD_ID, Value = _session.JobDefinition.JobId }
        };
    }
}
