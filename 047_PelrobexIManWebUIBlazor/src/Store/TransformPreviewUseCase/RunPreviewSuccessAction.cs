/*
 * Immutable message for a started preview run: the transform hash, the job id, and the transform
 * definition as raw JSON text.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase
{
    public class RunPreviewSuccessAction
    {
        private readonly string _transformHash;
        private readonly string _jobId;
        /// <summary>
        /// Kept as an unparsed string; this type does no JSON validation.
        /// </summary>
        private readonly string _transformDefinitionJson;

        public RunPreviewSuccessAction(string transformHash, string jobId, string transformDefinitionJson)
        {
            _transformHash = transformHash;
            _jobId = jobId;
            _transformDefinitionJson = transformDefinitionJson;
        }

        public string TransformHash => _transformHash;
        public string JobId => _jobId;
        public string TransformDefinitionJson => _transformDefinitionJson;
    }
}
