#region Using Directives
using System.Collections.Generic;


using Pelrobex.Resources;

#endregion Using Directives

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Aggregates any records or fields, any one of which can be added, modified, or removed. 
    /// This can be used to describe an existing schema, or to represent an ideal state.
    /// FOr example, it can be used together with another structure, namely, the change-set, 
    /// to determine what set of operations would be required to transform one Schema so that it 
    /// represents the desired schema.
    /// </summary>
    public class SchemaSnapshot
    {


        /// <summary>
        /// Identifies whether this is a heirarchical data source such as JSON or yaml. Will always be Flat for things like BDS, etc.
        /// </summary>
        public eInputReaderHeirarchyType HierarchyType { get; set; }


        /// <summary>
        /// The first record (all other records are spawned from under that root record),
        /// or null when there are no records.
        /// </summary>
        public SchemaRecord TopRecord
        {
            get
            {
                // Throws if Records has been set to null. Otherwise returns null for an empty
                // list.
                if (Records.Count > 0)
                    return Records[0];
                else
                    return null;
            }
        }

        /// <summary>
        /// Identifies the position of the change value, or defaults to 0;
        /// </summary>
        public int OnChangeFieldPosition
        {
            // This is 0-based. ToSnapshot converts it from the 1-based value stored in the options
            // and falls back to 0 when none is set.
            get;
            set;
        }

        public int RecordCount()
        {
            return Records.Count;
        }


        public List<SchemaRecord> Records { get; set; } = new List<SchemaRecord>();

        /// <summary>
        /// The XML namespace declarations the detected schema uses.
        /// </summary>
        public List<string> NamespaceDeclarations { get; set; } = new List<string>();

        public SchemaSnapshot()
        {
        }



    }

}
