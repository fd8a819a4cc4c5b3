using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    /// <summary>
    /// Asks to change the audit definition; null removes auditing.
    /// </summary>
    public class UpdateAuditAction
    {
        private readonly string _transformHash;
        private readonly AuditDefinitionDto? _audit;

        public string TransformHash => _transformHash;
        public AuditDefinitionDto? Audit => _audit;
    }
}
