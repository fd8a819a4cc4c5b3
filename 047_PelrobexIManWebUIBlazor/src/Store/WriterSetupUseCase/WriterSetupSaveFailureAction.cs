/*
 * Immutable failure message that WriterSetupEffects dispatches with the transform hash and either
 * the service's error body, its reason phrase, or an exception message.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase
{
    public class WriterSetupSaveFailureAction
    {
        private readonly string _transformHash;
        private readonly string _errorMessage;

        public WriterSetupSaveFailureAction(string transformHash, string errorMessage)
        {
            _transformHash = transformHash;
            _errorMessage = errorMessage;
        }

        public string TransformHash => _transformHash;
        public string ErrorMessage => _errorMessage;
    }
}
