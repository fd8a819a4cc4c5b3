using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;


namespace Pelrobex.JobDefinition;

/// <summary>
/// Applies revisions to one transform's records and fields. Methods that take revisionPropagateList
/// append the revisions to pass on there. AddField, AddRecord and RenameRecord take no such list.
/// </summary>
public interface ITransformTableAdapter
{
    IOControllerType[] SupportedIOControllers { get; }
    bool IsSortable { get; }

    /// <summary>
    ///     Adapters may have a need to add to the standard field properties from transform field.  (Such as for xml inputs
    ///     where we need to keep track of the xml node
    /// </summary>
    /// <param name="fld"></param>
    /// <param name="initialisingTransform">The field is being set up directly after added to a transform</param>
    void InitialiseField(TransformRecordField fld, bool initialisingTransform);

    bool IsValidAttribute(string attribName, object value);
    object CastAttributeToType(string field, object value);

    //because attributes might be added automatically depending on what inputs we select, which forces
    //certain completely repeating values to change by default depending on the input system (PropertyAttributes.IsDefaulted)
    //for instance, if we have a datasystem for xml inputs, we have properties like going from Node1 to Node2 etc
    //but we wish to not have to display these features. 
    object GetFieldAttributeValue(string field, object value,TransformRecordField fld);
    List<string> GetDefaultAttributes();
    List<string> GetFieldMapFields();

    //We need to determine if we need to refence the parent record when getting a field list for this
    //record, if we aren't able to match a criteria in the attribute; (i.e. fieldName = 'Node'
    bool RequiresParentRecordFieldList(string recordId);

    //If the database doesn't support setting attributes at a record level (such as xml tables which require
    //richer meta-data than fields (Attributes), then we can determine for a record definition (such as "Document")
    //that we need to find the parent records whose record Ids match this one
    //For XML tables we get the records from its parent attributes as records and the fields are based on IManXform fields
    //so we can always determine what they are; however, when we are creating an output from an input, we have no source from which
    //to get our fields, we could look to a child for at least one example but that has the implication of only having
    //fields from one example when in fact we need from all of them
    //so in the xml IMan 1.0 transform process we find all nodes where node names match record Id, run through all attributes
    //as the field list for the record where the fields are the attribute names and the attributes that are used
    //are the node values of those particular child nodes
    IEnumerator<TransformRecordField> GetParentRecordFieldList(TransformDefinition transformDef, string recordId);
    object TranslateAttributeValue(string attributeName, object value, DataRow record);
    List<string> TranslateInputRecordIdToOutputs(string inputRecordId);
    List<string> InputFieldKeyAttributes();
    /// <summary>
    /// Capability checks. The field-level ones are asked per record id; SupportsRenamableRecords
    /// covers the whole adapter.
    /// </summary>
    bool SupportsRenamableFields(string recordId);
    bool SupportsRenamableRecords();
    bool SupportsSelectableFields(string recordId);
    bool AutoAddRecordToTransform(string parentRecordId);
    /// <summary>
    /// Like AddRecord, returns what it created.
    /// </summary>
    TransformRecordField AddField(string recordId, RecordRevision revision);
    void RenameField(RecordRevision revision, RevisionList revisionPropagateList);
    TransformRecordDefinition AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId);
    void RenameRecord(RecordRevision revision);
    void ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList);

    void DeleteField(RecordRevision revision, RevisionList revisionPropagateList);
    void OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList);

    void ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList);
    void ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList);
    void ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList);
    TransformRecordFieldSort FieldSort { get; }

    /// <summary>
    /// Returns the revisions produced by connecting to parentTfmDef. Removing extra fields must be
    /// requested explicitly, because confirmRemoveExtraFields defaults to false.
    /// </summary>
    RevisionList TryConnectParent(TransformDefinition parentTfmDef, TableAdapterFactory tableAdapterFactory,
        bool confirmAddMissingFields, bool confirmRemoveExtraFields = false);

    /// <summary>
    /// Returns the revisions resulting from detaching the parent.
    /// </summary>
    RevisionList TryRemoveParent();
}
