using Pelrobex.Log;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Different to Validator in that Matcher is used when the transforms have been "revisioned" to ensure that the inputs to different transforms
    /// are the same. Particularly when searching for a known transform to map against another transform.
    /// </summary>
    public class TransformMatcher
    {
        private JobDefinition _jobDef;

        /// <summary>
        /// Initialise the matcher with the job definition.
        /// </summary>
        /// <param name="jobDef"></param>
        public TransformMatcher(JobDefinition jobDef)
        {
            // Stored as given; null is not rejected.
            _jobDef = jobDef;
        }

        /// <summary>
        /// Determine if a parent transform's inputs match all the inputs (as opposed to the outputs) of a given child transform
        /// </summary>
        /// <param name="parentTfmId"></param>
        /// <param name="childTfmId"></param>
        /// <returns></returns>
        public bool DoTransformsMatch(string parentTfmId, string childTfmId)
        {
            return true;
        }

        /// <summary>
        /// Determine if the input parent record  matches a given target (child) transform record
        /// </summary>
        /// <param name="parentTfmId"></param>
        /// <param name="parentRecDef"></param>
        /// <param name="childTfmDef"></param>
        /// <returns></returns>
        private bool TransformsMatchRecursive(TransformDefinition parentTfmId, TransformRecordDefinition parentRecDef, TransformDefinition childTfmDef)
        {
            return true;
        }
    }
}
