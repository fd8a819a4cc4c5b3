namespace Syncfusion.ComponentModel
{
    public class SyncfusionEventArgs : System.EventArgs { }
    public class SyncfusionCancelEventArgs : System.ComponentModel.CancelEventArgs { }
    public class TracePropertyAttribute : System.Attribute { public TracePropertyAttribute(params object[] args) { } }
}
