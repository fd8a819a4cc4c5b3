/*
 * Defines immutable action messages for loading and editing an aggregate: a load request with its
 * success and failure outcomes, create, update and delete requests for calc records, a
 * delete-details setting, and the outcomes of a save. Each class copies its primary-constructor
 * arguments into readonly fields and exposes them through get-only properties, so an action's
 * values are fixed once it is built. Every action carries the transform hash, which lets the code
 * handling it tell which transform's aggregate it concerns.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.AggregateUseCase
{
    public class LoadAggregateAction(string transformHash)
    {
        /// <summary>
        /// Storing the parameter in a readonly field keeps the value fixed after construction;
        /// nothing is validated, so a null hash is carried as is.
        /// </summary>
        private readonly string _transformHash = transformHash;
        public string TransformHash => _transformHash;
    }

    /// <summary>
    /// Pairs the hash with the loaded aggregate, so a handler can match the result to the transform
    /// it was loaded for.
    /// </summary>
    public class LoadAggregateSuccessAction(string transformHash, AggregateDefinitionDto aggregate)
    {
        private readonly string _transformHash = transformHash;
        private readonly AggregateDefinitionDto _aggregate = aggregate;

        public string TransformHash => _transformHash;
        public AggregateDefinitionDto Aggregate => _aggregate;
    }

    /// <summary>
    /// Reports a failed load as a message string only; no exception object is kept.
    /// </summary>
    public class LoadAggregateFailureAction(string transformHash, string errorMessage)
    {
        private readonly string _transformHash = transformHash;
        private readonly string _errorMessage = errorMessage;

        public string TransformHash => _transformHash;
        public string ErrorMessage => _errorMessage;
    }

    /// <summary>
    /// Creating a record takes only its description and condition; no calc record id or field list
    /// is passed, unlike the update action.
    /// </summary>
    public class CreateCalcRecordAction(string transformHash, string recordHash, string description, string condition)
    {
        private readonly string _transformHash = transformHash;
        private readonly string _recordHash = recordHash;
        private readonly string _description = description;
        private readonly string _condition = condition;

        public string TransformHash => _transformHash;
        public string RecordHash => _recordHash;
        public string Description => _description;
        public string Condition => _condition;
    }

    public class UpdateCalcRecordAction(string transformHash, string recordHash, string calcRecordId, string description, string condition, List<FieldMapFieldDto> fields)
    {
        private readonly string _transformHash = transformHash;
        private readonly string _recordHash = recordHash;
        private readonly string _calcRecordId = calcRecordId;
        private readonly string _description = description;
        private readonly string _condition = condition;
        /// <summary>
        /// The readonly field stops reassignment only; it holds the caller's list instance, so
        /// later changes to that list show through Fields.
        /// </summary>
        private readonly List<FieldMapFieldDto> _fields = fields;

        public string TransformHash => _transformHash;
        public string RecordHash => _recordHash;
        public string CalcRecordId => _calcRecordId;
        public string Description => _description;
        public string Condition => _condition;
        public List<FieldMapFieldDto> Fields => _fields;
    }

    public class DeleteCalcRecordAction(string transformHash, string recordHash, string calcRecordId)
    {
        private readonly string _transformHash = transformHash;
        private readonly string _recordHash = recordHash;
        private readonly string _calcRecordId = calcRecordId;

        public string TransformHash => _transformHash;
        public string RecordHash => _recordHash;
        public string CalcRecordId => _calcRecordId;
    }

    public class SetDeleteDetailsAction(string transformHash, string recordHash, bool deleteChildRecords)
    {
        private readonly string _transformHash = transformHash;
        private readonly string _recordHash = recordHash;
        private readonly bool _deleteChildRecords = deleteChildRecords;

        public string TransformHash => _transformHash;
        public string RecordHash => _recordHash;
        public bool DeleteChildRecords => _deleteChildRecords;
    }

    /// <summary>
    /// Carries the full aggregate together with a single calc record id, not just the one changed
    /// record.
    /// </summary>
    public class AggregateUpdatedAction(string transformHash, AggregateDefinitionDto aggregate, string calcRecordId)
    {
        private readonly string _transformHash = transformHash;
        private readonly AggregateDefinitionDto _aggregate = aggregate;
        private readonly string _calcRecordId = calcRecordId;

        public string TransformHash => _transformHash;
        public AggregateDefinitionDto Aggregate => _aggregate;
        public string CalcRecordId => _calcRecordId;
    }

    public class AggregateSaveFailureAction(string transformHash, string errorMessage)
    {
        private readonly string _transformHash = transformHash;
        private readonly string _errorMessage = errorMessage;

        public string TransformHash => _transformHash;
        public string ErrorMessage => _errorMessage;
    }
}
