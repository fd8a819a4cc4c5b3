/*
 * Immutable request to load one transform's setup, naming the transform only by the hash given to
 * the constructor.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class LoadTransformSetupAction
    {
        private readonly string _transformHash;

        public LoadTransformSetupAction(string transformHash)
        {
            _transformHash = transformHash;
        }

        public string TransformHash => _transformHash;
    }
}
