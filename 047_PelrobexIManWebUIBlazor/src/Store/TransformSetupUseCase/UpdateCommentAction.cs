/*
 * Immutable message with a transform hash and a nullable comment, shaped like CommentUpdatedAction
 * yet a distinct type, so the two can't be mixed up by type.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class UpdateCommentAction
    {
        private readonly string _transformHash;
        private readonly string? _comment;

        public UpdateCommentAction(string transformHash, string? comment)
        {
            _transformHash = transformHash;
            _comment = comment;
        }

        public string TransformHash => _transformHash;
        public string? Comment => _comment;
    }
}
