/*
 * Immutable message reporting a uniqueness check on a transform id: the transform hash and a bool
 * matching TransformSetupEntry.IsTransformIdUnique.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class TransformIdValidatedAction
    {
        private readonly string _transformHash;
        private readonly bool _isUnique;

        public TransformIdValidatedAction(string transformHash, bool isUnique)
        {
            _transformHash = transformHash;
            _isUnique = isUnique;
        }

        public string TransformHash => _transformHash;
        public bool IsUnique => _isUnique;
    }
}
