/*
 * Immutable message pairing a transform hash with a PreviewRunStatus value, which is a different
 * type from the PreviewRunPhase held in TransformPreviewRunState entries.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase
{
    public class PreviewRunStatusChangedAction
    {
        private readonly string _transformHash;
        private readonly PreviewRunStatus _status;

        public PreviewRunStatusChangedAction(string transformHash, PreviewRunStatus status)
        {
            _transformHash = transformHash;
            _status = status;
        }

        public string TransformHash => _transformHash;
        public PreviewRunStatus Status => _status;
    }
}
