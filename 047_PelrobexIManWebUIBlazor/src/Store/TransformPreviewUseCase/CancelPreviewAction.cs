/*
 * Four immutable preview messages, each keyed by transform hash: a cancel request that also names
 * a job id, a result recording whether the run was still live, a failure, and a notice that
 * closing was blocked. Each type sets its fields once in the constructor and exposes them through
 * getters only.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase
{
    public class CancelPreviewAction
    {
        private readonly string _transformHash;
        /// <summary>
        /// Strings are stored as given, with no null or empty check, so a blank job id passes
        /// through unchanged.
        /// </summary>
        private readonly string _jobId;

        public CancelPreviewAction(string transformHash, string jobId)
        {
            _transformHash = transformHash;
            _jobId = jobId;
        }

        public string TransformHash => _transformHash;
        public string JobId => _jobId;
    }

    public class CancelPreviewResultAction
    {
        private readonly string _transformHash;
        private readonly bool _runWasLive;

        public CancelPreviewResultAction(string transformHash, bool runWasLive)
        {
            _transformHash = transformHash;
            _runWasLive = runWasLive;
        }

        public string TransformHash => _transformHash;
        public bool RunWasLive => _runWasLive;
    }

    public class CancelPreviewFailureAction
    {
        private readonly string _transformHash;

        public CancelPreviewFailureAction(string transformHash)
        {
            _transformHash = transformHash;
        }

        public string TransformHash => _transformHash;
    }

    public class PreviewCloseBlockedAction
    {
        private readonly string _transformHash;

        public PreviewCloseBlockedAction(string transformHash)
        {
            _transformHash = transformHash;
        }

        public string TransformHash => _transformHash;
    }
}
