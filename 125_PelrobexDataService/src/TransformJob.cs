using System;
using Pelrobex.JobDefinition;

namespace Pelrobex.DataService
{
    /// <summary>
    /// One transform to run for the data service: the transform, its parent (null at the head of the chain) and the
    /// file holding the parent's data. It is handed to the transform process in its own application domain, so it
    /// carries the (serializable) job definition and reads the transform definitions from it where they are used.
    /// </summary>
    [Serializable]
    public class TransformJob
    {
        private readonly JobDefinition.JobDefinition _jobDefinition;

        public TransformJob(JobDefinition.JobDefinition jobDefinition, string transformId, string inputDataPath)
        {
            _jobDefinition = jobDefinition;
            TransformId = transformId;
            InputDataPath = inputDataPath;
        }

        public string TransformId { get; }

        public string InputDataPath { get; }

        public TransformDefinition TransformDefinition => _jobDefinition.TransformDefinition(TransformId);

        public TransformDefinition ParentTransformDefinition => TransformDefinition.ParentTransform;
    }
}
