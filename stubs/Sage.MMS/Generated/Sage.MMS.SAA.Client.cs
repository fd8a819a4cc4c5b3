// Stand-in for Sage 200's Sage.MMS.SAA.Client namespace (assembly Sage.MMS; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.MMS.SAA.Client
{
    public partial class AddOnManagerSingleton : Sage.ObjectStore.MetaDataObject
    {
        public AddOnManagerSingleton(params object[] args) : base(args) { }
    }

    public partial class LogonFlag : Sage.ObjectStore.MetaDataObject
    {
        public LogonFlag(params object[] args) : base(args) { }
    }

    public partial class LogonFlags : Sage.ObjectStore.PersistentObjectCollection<Sage.MMS.SAA.Client.LogonFlag>
    {
        public LogonFlags(params object[] args) : base(args) { }
        public dynamic UnattendedMode { get => GetValue("UnattendedMode"); set => SetValue("UnattendedMode", value); }
    }

    public partial class SAAClientAPI : Sage.ObjectStore.MetaDataObject
    {
        public SAAClientAPI(params object[] args) : base(args) { }
    }

    public enum SessionSourceEnum
    {
        Shell,
        SAAController,
    }
}
