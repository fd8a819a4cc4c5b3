using System.Collections.Generic;
using System.Data;
using System.IO;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace V4UpgradeChecker
{
    /// <summary>
    /// A job of the product database: its id, description and the path of its definition file in the work folder.
    /// </summary>
    public class JobEntry
    {
        public string JobId { get; private set; }
        public string Name { get; private set; }
        public string Path { get; private set; }

        /// <summary>
        /// Every row of the job table, in the order the database returns them.
        /// </summary>
        public static List<JobEntry> GetJobs()
        {
            var jobs = new List<JobEntry>();
            string workPath = ConfigurationUtil.WorkPath();
            using (DataTable table = new PelrobexDataUtils().RetrieveTable(GlobalResources.SESSION_TABLE_JOBTABLE))
            {
                foreach (DataRow row in table.Rows)
                {
                    jobs.Add(new JobEntry
                    {
                        JobId = row.Field<string>(GlobalResources.SESSION_TABLE_JOBTABLE_JOBID).Trim(),
                        Name = row.Field<string>(GlobalResources.SESSION_TABLE_JOBTABLE_DESC).Trim(),
                        Path = System.IO.Path.Combine(workPath, row.Field<string>(GlobalResources.SESSION_TABLE_JOBTABLE_CONFIG).Trim())
                    });
                }
            }
            return jobs;
        }
    }
}
