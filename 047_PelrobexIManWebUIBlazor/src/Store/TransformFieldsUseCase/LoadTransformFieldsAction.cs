/*
 * Immutable message naming one transform by its hash, set once in the constructor and read back
 * through TransformHash.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase
{
    public class LoadTransformFieldsAction
    {
        private readonly string _transformHash;

        public LoadTransformFieldsAction(string transformHash)
        {
            _transformHash = transformHash;
        }

        public string TransformHash => _transformHash;
    }
}
