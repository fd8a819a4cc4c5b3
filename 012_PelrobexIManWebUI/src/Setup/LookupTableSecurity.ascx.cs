/*
 * Keeps the LOOKUPSEC rows that link jobs to one lookup table. Save replaces every row for
 * LookupId with one row per job on the right side of LookupSecurityDualList, all inside one
 * transaction. SelectedJobs and UnSelectedJobs query the job table for the jobs that have or lack
 * such a row. LookupId is a plain property that is not kept across postbacks, so the host must set
 * it each request before Save or the queries run.
 */
#region WEB REFERENCES

using System;
using Pelrobex.Utils.OM;
using Pelrobex.Resources;
using Syncfusion.Grouping;
using Pelrobex.IManWebUI.Controls;
using System.Data.SqlClient;
using Pelrobex.Utils;
using System.Data;

#endregion

namespace Pelrobex.IManWebUI.Setup
{
    /// <since>5.0.0</since> 
    /// <established>5.0.0</established> 
    public class LookupTableSecurity : System.Web.UI.UserControl
    {
        #region FIELDS
        protected DualList LookupSecurityDualList;

        #endregion

        #region PROPERTIES

        public string LookupId { get; set; }

        #endregion

        #region EVENT HANDLERS

        protected void Page_Load(object sender, EventArgs e)
        {
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Parameterised statements; Save first runs the delete, then runs the insert once per
        /// selected job.
        /// </summary>
        private const string DELETE_SQL = "DELETE FROM LOOKUPSEC where LOOKUPID = @LOOKUPID";
        private const string INSERT_SQL = "INSERT INTO LOOKUPSEC ([JOBID], [LOOKUPID]) VALUES (@JOBID, @LOOKUPID)";

        /// <summary>
        /// Delete-then-insert in one transaction means a failed insert leaves the earlier rows in
        /// place. Only SqlException triggers rollback and is rethrown.
        /// </summary>
        public void Save()
        {
            using(SqlConnection conn = new SqlConnection(PelrobexDataUtils.ConnectionString()))
            {
                SqlTransaction tran = null;

                try
                {
                    // do in a transaction - delete insert
                    conn.Open();
                    tran = conn.BeginTransaction();
                    SqlCommand cmd = new SqlCommand(DELETE_SQL, conn);
                    SqlParameter lookupIdParam = new SqlParameter("@" + GlobalResources.LOOKUP_INTERNAL_FLD_TABLE_ID, SqlDbType.NChar);
                    lookupIdParam.Value = LookupId;
                    cmd.Transaction = tran;
                    cmd.Parameters.Add(lookupIdParam);
                    cmd.ExecuteNonQuery();
                    
                    // An empty right-hand list leaves the lookup with no security rows at all.
                    foreach (System.Web.UI.WebControls.ListItem item in LookupSecurityDualList.RightItems)
                    {
                        cmd = new SqlCommand(INSERT_SQL, conn);
                        cmd.Transaction = tran;
                        SqlParameter jobIdParam = new SqlParameter("@" + GlobalResources.SESSION_TABLE_JOBTABLE_JOBID, SqlDbType.NChar);
                        jobIdParam.Value = item.Value;                        
                        cmd.Parameters.Add(jobIdParam);
                        // A new lookup parameter is made for each command, because one
                        // SqlParameter cannot belong to two parameter collections.
                        lookupIdParam = new SqlParameter("@" + GlobalResources.LOOKUP_INTERNAL_FLD_TABLE_ID, SqlDbType.NChar);
                        lookupIdParam.Value = LookupId; 
                        cmd.Parameters.Add(lookupIdParam);                        
                        cmd.ExecuteNonQuery();
                    }
                    tran.Commit();
                }
                catch (SqlException)
                {
                    // tran is still null when Open or BeginTransaction failed, so there is nothing
                    // to roll back.
                    if (tran != null) tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Jobs with no LOOKUPSEC row for this lookup. Null LookupId is treated as empty, and
        /// single quotes are doubled before the value is placed in the literal.
        /// </summary>
        protected DataTable UnSelectedJobs()
        {
            return new PelrobexDataUtils().RetrieveTable(
                GlobalResources.SESSION_TABLE_JOBTABLE +
                " where " + GlobalResources.SESSION_TABLE_JOBTABLE_JOBID +
                " not in (select " + GlobalResources.SESSION_TABLE_JOBTABLE_JOBID + 
                " from LOOKUPSEC where " + GlobalResources.LOOKUP_INTERNAL_FLD_TABLE_ID + " = '" + (LookupId ?? string.Empty).Replace("'", "''") + "')");
        }

        /// <summary>
        /// The inner join returns only the jobs that have a LOOKUPSEC row for this lookup, using
        /// the same quoting as UnSelectedJobs.
        /// </summary>
        protected DataTable SelectedJobs()
        {
            return new PelrobexDataUtils().RetrieveTable(
                GlobalResources.SESSION_TABLE_JOBTABLE + " J inner join LOOKUPSEC L on J." + GlobalResources.SESSION_TABLE_JOBTABLE_JOBID +
                " = L." + GlobalResources.SESSION_TABLE_JOBTABLE_JOBID +
                " where " + GlobalResources.LOOKUP_INTERNAL_FLD_TABLE_ID + " = '" + (LookupId ?? string.Empty).Replace("'", "''") + "'");
        }

        #endregion

    }
}
