/*
 * Reads, creates, updates and deletes one job's row in the job table, building SQL text by
 * concatenation with single quotes doubled. Loading by job id fills all four fields from the
 * stored row. Building from a job definition sets only the id and description. Update looks the
 * row up first and then issues either an UPDATE or an INSERT. Delete removes the job's rows from
 * three tables over one connection, and static helpers test whether a job exists and count all
 * jobs.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Log;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Provides access for creating and updating a job node.
    /// </summary>
    internal class JobDetailRecord
    {
        /// <summary>
        /// Readonly: only the constructors assign the id and next number.
        /// </summary>
        private readonly string _jobId;
        private readonly long _nextNo;
        private string _description;
        private string _jobConfigFile;

        public JobDetailRecord(string jobId)
        {
            var utils = new PelrobexDataUtils();
            try
            {
                // The id is escaped before it is embedded: O'Brien becomes O''Brien inside the
                // quoted literal.
                using (DataTable dataTable = utils.RetrieveTable(GlobalResources.SESSION_TABLE_JOBTABLE + " where " + GlobalResources.SESSION_TABLE_JOBTABLE_JOBID + " = '" + SqlEscape(jobId) + "'"))
                {
                    // No matching row means the job is unknown, so construction fails with the job
                    // id and table name.
                    if (dataTable.Rows.Count == 0)
                    {
                        throw new JobDefinitionException(String.Format("Job Definition [{0}] does not exist in {1} table.", jobId, GlobalResources.SESSION_TABLE_JOBTABLE));
                    }

                    // Only the first row is used if more than one matches.
                    DataRow jobRecord = dataTable.Rows[0];

                    _jobId = jobId;
                    // Description and config file are trimmed of surrounding whitespace as they
                    // are loaded.
                    _description = jobRecord.Field<string>(GlobalResources.SESSION_TABLE_JOBTABLE_DESC).Trim();
                    _nextNo = jobRecord.Field<long>(GlobalResources.SESSION_TABLE_JOBTABLE_NEXTNO);
                    _jobConfigFile = jobRecord.Field<string>(GlobalResources.SESSION_TABLE_JOBTABLE_CONFIG).Trim();
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged, keeping the original stack trace; the catch adds no
                // handling.
                throw;
            }
        }

        /// <summary>
        /// Only the id and description are set; _nextNo stays 0 and _jobConfigFile stays null
        /// unless JobConfigFile is assigned.
        /// </summary>
        public JobDetailRecord(JobDefinition jobDef)
        {
            _jobId = jobDef.JobId;
            _description = jobDef.JobName;
        }
        
        public string JobId
        {
            get { return _jobId; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public long NextNo
        {
            get { return _nextNo; }
        }

        public string JobConfigFile
        {
            get { return _jobConfigFile; }
            set { _jobConfigFile = value; }
        }

        /// <summary>
        /// True when at least one row has this job id.
        /// </summary>
        public static bool JobExists(string jobId)
        {
            var utils = new PelrobexDataUtils();
            using (DataTable dataTable = utils.RetrieveTable(GlobalResources.SESSION_TABLE_JOBTABLE + " where " + GlobalResources.SESSION_TABLE_JOBTABLE_JOBID + " = '" + SqlEscape(jobId) + "'"))
            {
                return dataTable.Rows.Count > 0;
            }
        }

        /// <summary>
        /// Loads the whole job table and returns its row count.
        /// </summary>
        public static int JobCount()
        {
            var utils = new PelrobexDataUtils();
            using (DataTable dataTable = utils.RetrieveTable(GlobalResources.SESSION_TABLE_JOBTABLE))
            {
                return dataTable.Rows.Count;
            }
        }

        public void Update()
        {
            var utils = new PelrobexDataUtils();
            string sql = string.Empty;
            // Quotes in the description are doubled before it is used in either statement.
            string description = _description.Replace("'", "''");
            try
            {
                using (DataTable dataTable = utils.RetrieveTable(GlobalResources.SESSION_TABLE_JOBTABLE + " where " + GlobalResources.SESSION_TABLE_JOBTABLE_JOBID + " = '" + SqlEscape(_jobId) + "'"))
                {
                    // An existing row gets only its description changed; next number and config
                    // file are left as stored.
                    if (dataTable.Rows.Count > 0)
                    {
                        sql = string.Format("update {0} set {1} = '{2}' where {3} = '{4}'", GlobalResources.SESSION_TABLE_JOBTABLE, GlobalResources.SESSION_TABLE_JOBTABLE_DESC, description, GlobalResources.SESSION_TABLE_JOBTABLE_JOBID, SqlEscape(_jobId));
                    }
                    else
                    {
                        // A new row starts its next number at 1; a null config file goes through
                        // SqlEscape as null, and string.Format writes it as an empty string,
                        // giving ''.
                        sql = string.Format("insert into {0} ({1}, {2}, {3}, {4}) values('{5}', '{6}', '{7}', '{8}')", GlobalResources.SESSION_TABLE_JOBTABLE, GlobalResources.SESSION_TABLE_JOBTABLE_JOBID, GlobalResources.SESSION_TABLE_JOBTABLE_DESC, GlobalResources.SESSION_TABLE_JOBTABLE_NEXTNO, GlobalResources.SESSION_TABLE_JOBTABLE_CONFIG, SqlEscape(_jobId), description, 1, SqlEscape(_jobConfigFile));
                    }
                }
                // The statement runs on its own connection, opened after the lookup table has been
                // disposed.
                using (SqlConnection conn = utils.IntegrationManagerDatabase())
                {
                    PelrobexDataUtils.ExecuteCommand(conn, sql);
                }
            }
            catch (Exception ex)
            {
                // Any failure, in the lookup or in the statement, is rethrown as a
                // JobDefinitionException carrying the job id, a newline and the original message.
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.JOB_REC_ERROR_UPDATE, _jobId, System.Environment.NewLine, ex.Message));
            }
        }

        public void Delete()
        {
            // One template serves all three deletes: {0} is the table, {1} its job id column, {2}
            // the escaped id.
            string sql = "delete from {0} where {1} = '{2}'";
            try
            {
                PelrobexDataUtils utils = new PelrobexDataUtils();
                using (SqlConnection conn = utils.IntegrationManagerDatabase())
                {
                    // Deletes run in order (job table, file events, scheduler), all on the same
                    // connection.
                    PelrobexDataUtils.ExecuteCommand(conn, string.Format(sql, GlobalResources.SESSION_TABLE_JOBTABLE, GlobalResources.SESSION_TABLE_JOBTABLE_JOBID, SqlEscape(_jobId)));
                    PelrobexDataUtils.ExecuteCommand(conn, string.Format(sql, GlobalResources.FILEEVENTS_TABLE, GlobalResources.FILEEVENTS_TABLE_JOB_ID, SqlEscape(_jobId)));
                    PelrobexDataUtils.ExecuteCommand(conn, string.Format(sql, GlobalResources.SCHEDULER_TABLE, GlobalResources.SCHEDULER_TABLE_JOB_ID, SqlEscape(_jobId)));
                }
            }
            catch (SqlException ex)
            {
                // Only SqlException is wrapped; any other exception from Delete propagates
                // unchanged.
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.JOB_REC_ERROR_DELETING, _jobId, ex.Message));
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL string literal.
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Null passes through as null; "a'b" becomes "a''b".
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
