// Stand-in for the Syncfusion designer-persistence helpers: a flag telling ShouldSerialize methods that
// the designer is writing markup, and a base whose ShouldSerialize checks can look at every property.
namespace Syncfusion.Design
{
    public static class DesignerPersistance
    {
        /// <summary>True while a designer writes the control's markup.</summary>
        public static bool IsPersisting { get; set; }
    }

    public class ShouldSerializeBasedPersisterType
    {
        /// <summary>Whether the persister checks each property's ShouldSerialize method.</summary>
        public virtual bool CheckAllProperties => true;
    }
}

namespace Syncfusion.Windows.Forms.Design
{
    using System;

    /// <summary>Names an item type a collection editor may create.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public class CollectionItemTypesAttribute : Attribute
    {
        public CollectionItemTypesAttribute(Type itemType) { ItemType = itemType; }
        public Type ItemType { get; }
    }
}
