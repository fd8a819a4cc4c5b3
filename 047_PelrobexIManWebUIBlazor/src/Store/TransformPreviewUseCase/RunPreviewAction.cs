/*
 * Immutable request to run a preview of one transform, carrying only the hash given to the
 * constructor.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase
{
    public class RunPreviewAction
    {
        private readonly string _transformHash;

        public RunPreviewAction(string transformHash)
        {
            _transformHash = transformHash;
        }

        public string TransformHash => _transformHash;
    }
}
