// Stand-in for Syncfusion.ComponentModel event-argument bases and the TraceProperty marker.
using System;
using System.ComponentModel;

namespace Syncfusion.ComponentModel
{
    [Serializable]
    public class SyncfusionEventArgs : EventArgs { }

    public class SyncfusionCancelEventArgs : CancelEventArgs
    {
        public SyncfusionCancelEventArgs() { }
        public SyncfusionCancelEventArgs(bool cancel) : base(cancel) { }
    }

    /// <summary>Marks a property whose value is written to trace output when the arguments are traced.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TracePropertyAttribute : Attribute
    {
        public TracePropertyAttribute(bool traceProperty) { TraceProperty = traceProperty; }
        public bool TraceProperty { get; }
    }
}
