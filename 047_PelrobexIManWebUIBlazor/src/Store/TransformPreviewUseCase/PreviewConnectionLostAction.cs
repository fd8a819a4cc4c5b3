/*
 * Immutable message reporting that a transform's preview connection dropped; it carries nothing
 * but the transform hash.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase
{
    public class PreviewConnectionLostAction
    {
        private readonly string _transformHash;

        public PreviewConnectionLostAction(string transformHash)
        {
            _transformHash = transformHash;
        }

        public string TransformHash => _transformHash;
    }
}
