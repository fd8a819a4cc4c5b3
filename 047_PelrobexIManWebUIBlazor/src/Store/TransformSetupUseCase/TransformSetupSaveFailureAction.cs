/*
 * Immutable message for a failed setup save, holding the transform hash and an error message; no
 * check is made on the string, so it is stored exactly as passed.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class TransformSetupSaveFailureAction
    {
        private readonly string _transformHash;
        private readonly string _errorMessage;

        public TransformSetupSaveFailureAction(string transformHash, string errorMessage)
        {
            _transformHash = transformHash;
            _errorMessage = errorMessage;
        }

        public string TransformHash => _transformHash;
        public string ErrorMessage => _errorMessage;
    }
}
