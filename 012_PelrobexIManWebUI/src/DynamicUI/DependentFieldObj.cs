/*
 * These are plain serialisable data holders for the dependency model. A DependencyRecord links to
 * its parent and child records by ID and carries an array of DependencyField entries, each giving
 * one field's type, formula, flags and context values.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.DynamicUI
{          
    [Serializable]
    public class DependencyField
    {
        public int Index { get; set; }
        public string UniqueClientContextID { get; set; }
        public string FieldId { get; set; }
        public IntManFieldTypeEnum FieldType { get; set; }
        public string Formula { get; set; }
        public bool MustSelect { get; set; }
        public bool ReadOnly { get; set; }
        public string DependencyGroup { get; set; }
        public bool ForceUpdate { get; set; }
        public string ContextValue { get; set; }
        /// <summary>
        /// This property is typed object, while DependencyRecordConverter assigns it a string.
        /// </summary>
        public object Field { get; set; }
        public IDictionary<string,string> ContextValues { get; set; }
    }

    [Serializable]
    public class DependencyRecord    
    {            
        public string RecordId { get; set; }
        public string ParentId { get; set; }
        public string[] ChildrenIds { get; set; }
        public DependencyField[] Fields { get; set; }
        /// <summary>
        /// Property determines whether this dependency record is associated with a system field!
        /// </summary>
        public bool IsSystem { get; set; }
    }
}
