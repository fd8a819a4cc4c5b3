/*
 * Read-only result of loading a transform's setup, keyed by transform hash and carrying the seven
 * values that TransformSetupEntry also holds, from transform id and comment to audit, report
 * groups and audit counters. Here the audit, transform id and comment are declared non-nullable,
 * while the entry allows null for them.
 */
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.JobDefinition.Model;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class LoadTransformSetupSuccessAction
    {
        private readonly string _transformHash;
        private readonly AuditDefinitionDto _audit;
        /// <summary>
        /// The lists are held by reference, not copied.
        /// </summary>
        private readonly IReadOnlyList<ReportGroupModel> _reportGroups;
        private readonly int _priority;
        private readonly int _siblingCount;
        private readonly string _transformId;
        private readonly string _comment;
        private readonly IReadOnlyList<string> _auditCounters;

        /// <summary>
        /// Priority and siblingCount are adjacent ints, and transformId and comment are adjacent
        /// strings, so swapping either pair at a call site still compiles.
        /// </summary>
        public LoadTransformSetupSuccessAction(string transformHash, AuditDefinitionDto audit, IReadOnlyList<ReportGroupModel> reportGroups, int priority, int siblingCount, string transformId, string comment, IReadOnlyList<string> auditCounters)
        {
            _transformHash = transformHash;
            _audit = audit;
            _reportGroups = reportGroups;
            _priority = priority;
            _siblingCount = siblingCount;
            _transformId = transformId;
            _comment = comment;
            _auditCounters = auditCounters;
        }

        public string TransformHash => _transformHash;
        public AuditDefinitionDto Audit => _audit;
        public IReadOnlyList<ReportGroupModel> ReportGroups => _reportGroups;
        public int Priority => _priority;
        public int SiblingCount => _siblingCount;
        public string TransformId => _transformId;
        public string Comment => _comment;
        public IReadOnlyList<string> AuditCounters => _auditCounters;
    }
}
