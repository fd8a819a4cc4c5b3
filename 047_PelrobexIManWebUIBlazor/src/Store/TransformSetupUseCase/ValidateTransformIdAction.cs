/*
 * Immutable request to check one transform id for a transform hash; the id is declared
 * non-nullable here, while the update actions allow null.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class ValidateTransformIdAction
    {
        private readonly string _transformHash;
        private readonly string _transformId;

        public ValidateTransformIdAction(string transformHash, string transformId)
        {
            _transformHash = transformHash;
            _transformId = transformId;
        }

        public string TransformHash => _transformHash;
        public string TransformId => _transformId;
    }
}
