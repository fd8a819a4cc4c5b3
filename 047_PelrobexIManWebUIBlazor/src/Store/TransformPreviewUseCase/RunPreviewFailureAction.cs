/*
 * Immutable message reporting a failed preview run: the transform hash plus an error message
 * string, both stored as given and exposed through getters only.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase
{
    public class RunPreviewFailureAction
    {
        private readonly string _transformHash;
        private readonly string _errorMessage;

        public RunPreviewFailureAction(string transformHash, string errorMessage)
        {
            _transformHash = transformHash;
            _errorMessage = errorMessage;
        }

        public string TransformHash => _transformHash;
        public string ErrorMessage => _errorMessage;
    }
}
