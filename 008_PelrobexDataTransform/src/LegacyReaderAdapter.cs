/*
 * Wraps a flat legacy reader so that it can be driven like a hierarchical connector reader. Each
 * level of the record hierarchy is tracked with its record id, the row count the legacy reader
 * reported and how many reads have been made. Moving to a child saves the current level on a
 * stack, and moving back to the parent restores it, so the parent continues where it left off.
 */
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Transform
{
    internal class LegacyReaderAdapter : IConnectorReader
    {
        //legacy connectors (eg Text, MS Access and SSIS) lack hierarchical data management, so we simulate
        //the hierarchy drill-down logic to support them.
        Stack<StateStack> _stackState;
        /// <summary>
        /// Null until Initialise runs, so Read or MoveChild called first would fail.
        /// </summary>
        StateStack _currentState;
        IReader _legacyReader;

        internal LegacyReaderAdapter(IReader legacyReader)
        {
            _stackState = new Stack<StateStack>();
            _legacyReader = legacyReader;
        }

        #region IConnectorReader Members

        public void Initialise(TransformDefinition transformDef, bool testMode, SystemConnectorDTO system)
        {
            _legacyReader.Initialise(transformDef, testMode, system);
            // The top level's count is read from the legacy reader right after it is initialised.
            _currentState = new StateStack{Count = _legacyReader.RecordCount, RecordId=transformDef.TopRecordDefinition.RecordId};
        }

        public void Initialise(ITransformAuditController auditController)
        {
            //not required: legacy readers do not audit
        }

        public void ConnectorFieldValues(string[] fieldIds, object[] values)
        {
            //not required
        }

        public List<string> ConnectorFields
        {
            get
            {
                return new List<string>();
            }
        }

        public object FieldByPosition(int position)
        {
            return null;
        }

        public void GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
        {
            object[] _values = _legacyReader.GetValues(ref fieldIds);
            _values.CopyTo(values, 0);
        }

        public bool MoveChild(string recordId)
        {
            // The child's count is taken after the legacy reader has moved, so it reflects the
            // child's rows.
            _stackState.Push(_currentState);
            _legacyReader.MoveChild(recordId);
            _currentState = new StateStack { Count = _legacyReader.RecordCount, RecordId = recordId };
            return true;
            
        }

        public void MoveNextSource()
        {
            //not required
        }

        public bool MoveParent()
        {
            // Stack.Pop throws InvalidOperationException when there is no saved level, so every
            // MoveParent must follow a matching MoveChild.
            _currentState = _stackState.Pop();
            _legacyReader.MoveParent();
            return true;
        }

        public bool Read()
        {
            // Position is incremented even when the check fails, and the legacy MoveNext is
            // skipped once the count is reached. With Count 2, the reads test 0<2, 1<2 and then
            // 2<2, which is false.
            return _currentState.Position++ < _currentState.Count && _legacyReader.MoveNext();
        }

        #endregion

        private class StateStack
        {
            public string RecordId { get; set; }
            public int Count { get; set; }
            public int Position { get; set; }
        }
    }
}
