/*
 * Read-only message carrying a transform hash and an AuditDefinitionDto that may be null; it has
 * the same fields as AuditUpdatedAction but is a separate type, so code can tell the two apart.
 */
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class UpdateAuditAction
    {
        private readonly string _transformHash;
        private readonly AuditDefinitionDto? _audit;

        public UpdateAuditAction(string transformHash, AuditDefinitionDto? audit)
        {
            _transformHash = transformHash;
            _audit = audit;
        }

        public string TransformHash => _transformHash;
        public AuditDefinitionDto? Audit => _audit;
    }
}
