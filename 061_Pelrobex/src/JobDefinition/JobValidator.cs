/*
 * Checks a job definition for duplicate transform ids and for cycles in the parent chains.
 * Duplicate ids are recorded in the job's Errors collection and checking continues. A cycle throws
 * at once. Validate runs both checks in order and then throws if the Errors collection holds
 * anything.
 */
namespace Pelrobex.JobDefinition
{
    using System.Collections.Generic;


    public class JobValidator
    {
        private readonly JobDefinition _jobDef;
        
        public JobValidator(JobDefinition jobDef)
        {
            _jobDef = jobDef;
        }

        public void Validate()
        {
            RecordIdsAreUnique();
            RecordsAreNonCyclical();
            // This counts every entry in Errors, including any added before Validate was called. A
            // summary exception is appended to the collection and then thrown.
            if(_jobDef.Errors.Count > 0) {
                JobDefinitionException ex = new JobDefinitionException("The job definition has the following errors.");
                _jobDef.Errors.Add(ex);
                throw ex;
            }
             
        }

        public void RecordIdsAreUnique()
        {
            System.Collections.Generic.List<string> ids = new List<string>();
            foreach(TransformDefinition tfmDef in _jobDef)
            {
                string tfmId = tfmDef.TransformId;
                // The first occurrence of an id is kept. Each later repeat adds one error, so the
                // ids A, B, A, A give two errors.
                if(ids.Contains(tfmId)) {
                   AddMessageToErrorCollection($"Duplicate transform Id [{tfmId}] encountered. Transforms must be unique.");
                }
                else {
                    ids.Add(tfmId);
                }
            }
        }

         public void RecordsAreNonCyclical()
        {
            System.Collections.Generic.List<string> processed = new List<string>();
            foreach(TransformDefinition tfmDef in _jobDef) {
                // Each transform's chain is checked on its own, so the hash codes seen are reset
                // for every starting transform.
                processed.Clear();
                TransformDefinition currentDef = tfmDef;  
                processed.Add(currentDef.HashCode); 
                // The walk stops at a transform with an empty parent id, or when a parent id
                // matches no definition. For example, if X's parent is Y and Y's parent is X, the
                // walk records X, then Y, then finds X again and throws naming X.
                while(currentDef!=null && currentDef.ParentId!=string.Empty) {
                    currentDef = _jobDef.TransformDefinition(currentDef.ParentId);
                    if(currentDef!=null) {
                        if(processed.Contains(currentDef.HashCode)) {
                            // The exception is thrown directly and not added to Errors, so
                            // Validate's summary exception is never created in this case.
                            throw new JobDefinitionException($"Cyclical transform for transform Id [{currentDef.TransformId}].");
                        }
                        processed.Add(currentDef.HashCode);
                    }
                }
            }
        }

        private void AddMessageToErrorCollection(string message) {
            _jobDef.Errors.Add(new JobDefinitionException(message));
        }

    }
}
