using System.Collections.Generic;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition;

/// <summary>
/// Difference generation has two stages. GenerateDifferenceList returns a RevisionList, and
/// RecordDifferenceList appends to one passed in rather than returning a new list. Append order
/// does not matter, because enumerating a RevisionList sorts it by RevisionType. In the produced
/// list, a DeleteField together with a NewField reusing its hash is treated by
/// HasDestructiveRevisions as a hash change, not a deletion.
/// </summary>
public interface IReadInitiator
{
    List<eInputReaderHeirarchyType> SupportedHierarchicalStyles { get; }
    List<string> FieldNames();
    bool IsValidReadController();

    /// <summary>
    /// For some readers, we want a dimension of a record (such as a file name of a WorkSite Document to also encode information about the record such as the doc path.
    /// This method provides a list of identifiers that should be subsituted as a sub attribute in the event that the field being edited is a NameType
    /// This tells the UI to perform this operation.
    /// An example is a W001 key for a WorkSite Document with a convention where we encode the doc path in that file name;WS\{1}\{2}.
    /// </summary>
    /// <returns></returns>
    List<string> OnChangeFieldValues();

    /// <summary>
    /// This method sets the initial TransformRecordDefinitions that will get compared to the results of the following method.
    /// </summary>
    void InitialiseTransformRecords();

    /// <summary>
    /// This method gets the reader to generate another Definition (using the existing def as a comparison) that uses the heirarchical settings as 
    /// any pre-existing state as a part of the reader
    /// </summary>
    /// <param name="createDisconnected">For some heirarchy types we don't want to create records that are currently not connected
    /// i.e. they have no imporant identifying attribute.  For instance, folders are evaluated in a hierachical manner but do not have a file path
    /// when that type is chosen as one that will not be disconnected we wish to pass true here
    /// for output we want to generate only the connected records</param>
    /// <returns></returns>
    TransformRecordDefinition GenerateRecordDefinition(bool createDisconnected);

    /// <summary>
    /// This method is used to tell readers that provide special access following certain criteria to create a particular structur
    /// for instance, for an odbc reader we look for Folders which are records that are selected as a key (that is in the PKN conventions), that
    /// are selecected as a first level heirarchical type.
    /// TransformRecordDefinition for multiple records at the core of this definitions instance
    /// </summary>
    /// <param name="onChangeFieldValue">Rather than an integer index, onChangeValues can be nominated to create source filters why this is used.</param>
    /// <param name="recordIdOverride">For some inputs we override the convention of fixing the record name to be a certain string i.e. Node (in the case of XMLInputReader).
    /// for xls where we don't have primary key conventions we need a unique record Id but otherwise we wont, in this case we can insert another record
    /// atthe time that we generate this set of definitions instead </param>
    /// <param name="createDisconnected"></param>
    /// <returns></returns>
    TransformRecordDefinition GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride, bool createDisconnected);

    /// <summary>
    /// If we have conencted with the output successfully, the next stage is to 
    /// spawn a new set of definitions in memory food coparison with the original only, the definitions are consumed by the output
    /// and disconnected to prevent infinite recursion
    /// </summary>
    /// <param name="oldHeirarchyType">The previous heirarchy setting such as for a reader that provides differenct types of heirarchy
    /// </param>
    /// <returns></returns>
    RevisionList GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType);
     
        /// <summary>
    /// Step two in the generation of the difference lists
    /// Very often we need information from the parent to identify leavs, so we add in the second stage
    /// at which point we can go from (for instance) GenerateDifferenceList will create identical parent and leaf definitions
    /// for FLaT mode because it can't determine what is a leaf or not then the logic in RecordDifferenceList (that picks these up
    /// will create record structures for Revision lists but won't identify ParentIdChange' because the information came too late
    /// </summary>
    /// <param name="existingDefinition"></param>
    /// <param name="newDefinition"></param>
    /// <param name="revisionList"></param>
    void RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList);
}
