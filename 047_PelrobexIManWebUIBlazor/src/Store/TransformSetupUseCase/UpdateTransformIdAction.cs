/*
 * Immutable message with a transform hash and a transform id that may be null, unlike
 * ValidateTransformIdAction, whose id is declared non-nullable.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class UpdateTransformIdAction
    {
        private readonly string _transformHash;
        private readonly string? _transformId;

        public UpdateTransformIdAction(string transformHash, string? transformId)
        {
            _transformHash = transformHash;
            _transformId = transformId;
        }

        public string TransformHash => _transformHash;
        public string? TransformId => _transformId;
    }
}
