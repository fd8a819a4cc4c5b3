/*
 * Immutable message with a transform hash and a transform id that may be null; it has the same
 * shape as UpdateTransformIdAction, whose id is also nullable.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class TransformIdUpdatedAction
    {
        private readonly string _transformHash;
        private readonly string? _transformId;

        public TransformIdUpdatedAction(string transformHash, string? transformId)
        {
            _transformHash = transformHash;
            _transformId = transformId;
        }

        public string TransformHash => _transformHash;
        public string? TransformId => _transformId;
    }
}
