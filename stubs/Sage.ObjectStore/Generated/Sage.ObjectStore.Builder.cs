// Stand-in for Sage 200's Sage.ObjectStore.Builder namespace (assembly Sage.ObjectStore; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.ObjectStore.Builder
{
    public partial class FieldDescriptor : Sage.ObjectStore.MetaDataObject
    {
        public FieldDescriptor(params object[] args) : base(args) { }
        public dynamic IsObject { get => GetValue("IsObject"); set => SetValue("IsObject", value); }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
        public dynamic FriendlyName { get => GetValue("FriendlyName"); set => SetValue("FriendlyName", value); }
    }

    public partial class Field : Sage.ObjectStore.MetaDataObject
    {
        public Field(params object[] args) : base(args) { }
        public string Name { get => (string)GetValue("Name"); set => SetValue("Name", value); }
        public dynamic AddInTableName { get => GetValue("AddInTableName"); set => SetValue("AddInTableName", value); }
    }

    public partial class MetaData : Sage.ObjectStore.MetaDataObject
    {
        public MetaData(params object[] args) : base(args) { }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
        public dynamic FieldDescriptors { get => GetValue("FieldDescriptors"); set => SetValue("FieldDescriptors", value); }
    }
}
