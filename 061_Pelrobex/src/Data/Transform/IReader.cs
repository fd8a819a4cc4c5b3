using System;
using System.Linq;

namespace Pelrobex.Data.Transform
{
    using Pelrobex.JobDefinition;
    using Pelrobex.Log;
    using Pelrobex.Utils.DTO;

    /// <summary>
    /// Specifies the interface for a reader object that transformation input readers are to implement. In this context reading is acquiring the
    /// data from a given location as specified by a transform definition object instance.
    /// </summary>
    public interface IReader
    {
        /// <summary>
        /// Returns the number of records that have been processed from the source. At job run time this will contain the number of source records/rows
        /// that have been processed to date, during validation it can be interpreted as the number of source records found in the source
        /// </summary>
        int RecordCount { get; }

        /// <summary>
        /// Returns the source (normally a path and/or file name) used to initialise this object (via the Initialise() method).
        /// </summary>
        string Source { get; }

        /// <summary>
        /// Initialises the object instance with the specific file name/location/default parameters needed to make this object ready for subsequent reads. Ready for example
        /// to confirm the existence of the source it will operate against.
        /// </summary>
        /// <param name="transformDef">The transform against which this read should be performed</param>
        /// <param name="testMode">Whether or not this object should operate in test mode. The context of what testMode represents is at the discretion of the implementing reader
        /// normally if a reader can be considered "live" or "test" it represents what transaction mode the job is running under.</param>
        /// <param name="system">The data connector system to use when this reader is performing the initialise method on an IAPI connector</param>
        void Initialise(TransformDefinition transformDef, bool testMode, SystemConnectorDTO system);


        /// <summary>
        /// These navigation members carry no contract of their own here, so each implementing
        /// reader defines its results.
        /// </summary>
        bool MoveNext();
        /// <summary>
        /// fieldIds is passed by ref, so an implementation can replace the caller's array.
        /// </summary>
        string[] GetValues(ref string[] fieldIds);
        bool MoveChild(String recordId);
        bool MoveParent();

    }
}
