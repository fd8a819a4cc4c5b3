/*
 * Defines the data classes that Salesforce describe responses map onto, with lowercase property
 * names that follow the JSON keys. The Small classes keep only what the writer uses: an object's
 * name, its fields with their createable and updateable flags, and its child relationships. Field,
 * ChildRelationship, PickListValue, RecordTypeInfo and URLS mirror more of the response. The three
 * Small classes are marked Serializable for .NET runtime serialization.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Pelrobex.Connectors.Salesforce.Model
{
    // SFDC describeSObject JSON format

    [Serializable]
    public class ChildRelationshipSmall
    {
        /// <summary>
        /// API name of the child object type on the other side of the relationship.
        /// </summary>
        public string childSObject { get; set; }
        public bool cascadeDelete { get; set; }
        public string relationshipName { get; set; }
        /// <summary>
        /// Name of the lookup field on the child that points at the parent; CompositeJSONWriter
        /// writes the parent's Id or its @{ref.id} under this name in the body of a child insert.
        /// </summary>
        public string field { get; set; } 
        
        /// <summary>
        /// Gives a text form only; equality stays by reference, because Equals and GetHashCode are
        /// not overridden.
        /// </summary>
        public override string ToString() => "childSobject: " + childSObject + ", relationshipName: " + relationshipName;
    }

    /// <summary>
    /// Fuller relationship record that adds the restricted-delete and hidden flags; unlike
    /// ChildRelationshipSmall it is not marked Serializable.
    /// </summary>
    public class ChildRelationship
    {
        public string childSObject { get; set; }
        public string field { get; set; }
        public bool cascadeDelete { get; set; }
        public bool restrictedDelete { get; set; }
        public bool deprecatedAndHidden { get; set; }
        public string relationshipName { get; set; }        
    }

    /// <summary>
    /// Describes one SObject type as CompositeJSONWriter uses it: name becomes the path segment in
    /// each sub-request URL, and fields decides which transaction values are written.
    /// </summary>
    [Serializable]
    public class DescribeSObjectResultSmall
    {
        public List<ChildRelationshipSmall> childRelationships { get; set; }
        /// <summary>
        /// Searched by exact name for each candidate field, and searched again per field on update
        /// to check the updateable flag.
        /// </summary>
        public List<FieldSmall> fields { get; set; }
        public string name { get; set; }
        public bool retrieveable { get; set; }
        public string label { get; set; }
        /// <summary>
        /// Object-level flags; CompositeJSONWriter checks only the per-field updateable flag, never
        /// these.
        /// </summary>
        public bool createable { get; set; }
        public bool updateable { get; set; }
    }
    
    /// <summary>
    /// Pairs an untyped recentItems array with the description of the object.
    /// </summary>
    public class DescribeGlobalSObjectResultWrapper
    {
        public object[] recentItems { get; set; }
        public DescribeGlobalSObjectResult objectDescribe { get; set; }
    }

    /// <summary>
    /// One field of a described object; its name is matched against transform field names, and
    /// updateable decides whether an update may send it.
    /// </summary>
    [Serializable]
    public class FieldSmall
    {
        /// <summary>
        /// Holds a single string here, while Field.referenceTo is a list.
        /// </summary>
        public string referenceTo { get; set; }
        public string name { get; set; }
        public FieldType type { get; set; }
        public string label { get; set; }
        public string relationshipName { get; set; }
        public bool externalId { get; set; }
        public bool createable { get; set; }
        public bool updateable { get; set; }
    }

    /// <summary>
    /// Full describe entry for a field. Members typed object accept whatever JSON value arrives,
    /// including null, since no fixed type is declared for them.
    /// </summary>
    public class Field
    {
        public int digits { get; set; }
        public object calculatedFormula { get; set; }
        public object defaultValueFormula { get; set; }
        public bool defaultedOnCreate { get; set; }
        public bool groupable { get; set; }
        public bool permissionable { get; set; }
        public List<object> referenceTo { get; set; }
        public object relationshipOrder { get; set; }
        public string soapType { get; set; }
        public int length { get; set; }
        public string name { get; set; }
        public FieldType type { get; set; }
        public object defaultValue { get; set; }
        public bool displayLocationInDecimal { get; set; }
        public bool cascadeDelete { get; set; }
        public bool restrictedDelete { get; set; }
        public bool nameField { get; set; }
        public bool sortable { get; set; }
        public bool filterable { get; set; }
        public bool caseSensitive { get; set; }
        public bool restrictedPicklist { get; set; }
        public bool calculated { get; set; }
        public int scale { get; set; }
        /// <summary>
        /// Allowed values of a picklist field, one PickListValue each.
        /// </summary>
        public List<PickListValue> picklistValues { get; set; }
        public bool nillable { get; set; }
        public bool deprecatedAndHidden { get; set; }
        public bool namePointing { get; set; }
        public bool htmlFormatted { get; set; }
        public bool dependentPicklist { get; set; }
        public bool custom { get; set; }
        public int byteLength { get; set; }
        public string label { get; set; }
        public int precision { get; set; }
        public string relationshipName { get; set; }
        public bool idLookup { get; set; }
        public bool externalId { get; set; }
        public object inlineHelpText { get; set; }
        public bool writeRequiresMasterRead { get; set; }
        public bool createable { get; set; }
        public bool updateable { get; set; }
        public bool autoNumber { get; set; }
        public object controllerName { get; set; }
        public bool unique { get; set; }
    }

    /// <summary>
    /// The value member is the stored value and label is the displayed text; validFor stays
    /// untyped.
    /// </summary>
    public class PickListValue
    {
        public object validFor { get; set; }
        public string value { get; set; }
        public bool defaultValue { get; set; }
        public bool active { get; set; }
        public string label { get; set; }
    }

    /// <summary>
    /// Record type entry; urls gathers its related REST paths in one URLS object.
    /// </summary>
    public class RecordTypeInfo
    {
        public string name { get; set; }
        public bool available { get; set; }
        public bool defaultRecordTypeMapping { get; set; }
        public URLS urls { get; set; }
        public string recordTypeId { get; set; }
    }

    /// <summary>
    /// Holds plain string paths; nothing here resolves or checks them.
    /// </summary>
    public class URLS
    {
        public string uiEditTemplate { get; set; }
        public string sobject { get; set; }
        public string quickActions { get; set; }
        public string uiDetailTemplate { get; set; }
        public string describe { get; set; }
        public string rowTemplate { get; set; }
        public string layouts { get; set; }
        public string compactLayouts { get; set; }
        public string uiNewRecord { get; set; }
        public string layout { get; set; }
    }
}
