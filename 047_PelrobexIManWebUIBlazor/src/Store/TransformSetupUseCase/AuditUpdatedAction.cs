/*
 * Read-only message carrying a transform hash and an AuditDefinitionDto that may be null; it has
 * the same shape as UpdateAuditAction but is a separate type.
 */
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class AuditUpdatedAction
    {
        private readonly string _transformHash;
        private readonly AuditDefinitionDto? _audit;

        public AuditUpdatedAction(string transformHash, AuditDefinitionDto? audit)
        {
            _transformHash = transformHash;
            _audit = audit;
        }

        public string TransformHash => _transformHash;
        public AuditDefinitionDto? Audit => _audit;
    }
}
