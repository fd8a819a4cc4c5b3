/*
 * Immutable message for a failed setup load: the transform hash and an error message, stored as
 * given; its shape matches TransformSetupSaveFailureAction, but the two types stay distinct.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class LoadTransformSetupFailureAction
    {
        private readonly string _transformHash;
        private readonly string _errorMessage;

        public LoadTransformSetupFailureAction(string transformHash, string errorMessage)
        {
            _transformHash = transformHash;
            _errorMessage = errorMessage;
        }

        public string TransformHash => _transformHash;
        public string ErrorMessage => _errorMessage;
    }
}
