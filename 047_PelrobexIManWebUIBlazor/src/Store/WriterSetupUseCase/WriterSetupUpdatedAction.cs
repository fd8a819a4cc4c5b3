/*
 * Read-only message that WriterSetupEffects dispatches after a successful post, carrying the
 * transform hash and the WriterSetupDto read from the response body.
 */
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.JobDefinition.Model.WriterSetup;

namespace Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase
{
    public class WriterSetupUpdatedAction
    {
        private readonly string _transformHash;
        private readonly WriterSetupDto _setup;

        public WriterSetupUpdatedAction(string transformHash, WriterSetupDto setup)
        {
            _transformHash = transformHash;
            _setup = setup;
        }

        public string TransformHash => _transformHash;
        public WriterSetupDto Setup => _setup;
    }
}
