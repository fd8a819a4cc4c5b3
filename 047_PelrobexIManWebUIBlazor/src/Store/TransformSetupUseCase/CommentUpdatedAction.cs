/*
 * Immutable message carrying a transform hash and a comment that may be null; it mirrors
 * UpdateCommentAction as a separate type with the same fields.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class CommentUpdatedAction
    {
        private readonly string _transformHash;
        private readonly string? _comment;

        public CommentUpdatedAction(string transformHash, string? comment)
        {
            _transformHash = transformHash;
            _comment = comment;
        }

        public string TransformHash => _transformHash;
        public string? Comment => _comment;
    }
}
