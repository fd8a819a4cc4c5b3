using Pelrobex.JobDefinition;
using System;

namespace ConnectorAssemblyTester
{
    /// <summary>
    /// The state that tracks the record position in IDataReaderEx
    /// </summary>
    class ReaderPositionState
    {

        #region Format String

        /// <summary>
        /// Placeholders are record id, position and count, e.g. "Orders - Record 3 of 10".
        /// </summary>
        const string STRING_FMT = "{0} - Record {1} of {2}";

        #endregion
        #region Properties

        /// <summary>
        /// Current record definition being used
        /// </summary>
        public TransformRecordDefinition RecordDefinition { get; set; }

        /// <summary>
        /// the current child index position if the reader is in a state that a 
        /// child is read
        /// </summary>
        public int RecordDefinitionChildIndex { get; set; }

        /// <summary>
        /// count of records in the transform
        /// </summary>
        public int RecordCount { get; set; }

        /// <summary>
        /// Current record position
        /// </summary>
        public int RecordPosition { get; set; }

        /// <summary>
        /// Current indent that the reader should be formatting text at currently
        /// </summary>
        public int Indent { get; set; }

        #endregion
        #region Display Method

        public override string ToString()
        {
            // RecordDefinition must be set before this is called, or it throws a
            // NullReferenceException. RecordPosition and RecordCount are shown as stored, with no
            // conversion to one-based.
            return String.Format(STRING_FMT, RecordDefinition.RecordId, RecordPosition, RecordCount);
        }

        #endregion
    }
}
