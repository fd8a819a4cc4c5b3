/*
 * Immutable message asking for a transform's preview definition, naming the transform only by the
 * hash passed to the constructor.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase
{
    public class LoadPreviewDefinitionAction
    {
        private readonly string _transformHash;

        public LoadPreviewDefinitionAction(string transformHash)
        {
            _transformHash = transformHash;
        }

        public string TransformHash => _transformHash;
    }
}
