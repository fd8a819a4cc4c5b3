// Stand-in for the diagram base library's change notification: the event sink that models and views raise
// through (pausable), its event arguments and delegates, and the history, link and bridge managers.
using System;
using System.Collections;

namespace Syncfusion.Windows.Forms.Diagram
{
    public enum CollectionExChangeType { ItemAdded, ItemRemoved, CollectionCleared }

    public class CollectionExEventArgs : EventArgs
    {
        public CollectionExEventArgs(object owner, CollectionExChangeType changeType, ICollection elements)
        {
            Owner = owner; ChangeType = changeType; Elements = elements ?? new object[0];
        }
        public object Owner { get; }
        public CollectionExChangeType ChangeType { get; }
        public ICollection Elements { get; }
    }

    public class PropertyChangedEventArgs : EventArgs
    {
        public PropertyChangedEventArgs(object nodeAffected, string propertyName) { NodeAffected = nodeAffected; PropertyName = propertyName; }
        public object NodeAffected { get; }
        public string PropertyName { get; }
    }

    public class SizeChangedEventArgs : EventArgs
    {
        public SizeChangedEventArgs(object nodeAffected) { NodeAffected = nodeAffected; }
        public object NodeAffected { get; }
    }

    public class ViewMagnificationEventArgs : EventArgs
    {
        public ViewMagnificationEventArgs(float oldMagnification, float newMagnification) { OldMagnification = oldMagnification; NewMagnification = newMagnification; }
        public float OldMagnification { get; }
        public float NewMagnification { get; }
    }

    public class NodeSelectedEventArgs : EventArgs
    {
        public NodeSelectedEventArgs(Node node) { Node = node; }
        public Node Node { get; }
    }

    public delegate void CollectionExEventHandler(CollectionExEventArgs evtArgs);
    public delegate void PropertyChangedEventHandler(PropertyChangedEventArgs evtArgs);
    public delegate void SizeChangedEventHandler(SizeChangedEventArgs evtArgs);
    public delegate void ViewMagnificationEventHandler(ViewMagnificationEventArgs evtArgs);
    public delegate void NodeSelectedEventHandler(NodeSelectedEventArgs evtArgs);

    /// <summary>Raises the model's change events unless paused.</summary>
    [Serializable]
    public class EventSink
    {
        private int m_pauseCount;

        [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;
        [field: NonSerialized] public event SizeChangedEventHandler SizeChanged;
        [field: NonSerialized] public event CollectionExEventHandler LabelsChanged;
        [field: NonSerialized] public event CollectionExEventHandler NodeCollectionChanged;

        public bool IsPaused { get { return m_pauseCount > 0; } }
        public void Start() { m_pauseCount = 0; }
        public void Pause() { m_pauseCount++; }
        public void Resume() { if (m_pauseCount > 0) m_pauseCount--; }

        public void RaisePropertyChanged(object node, string propertyName)
        {
            if (!IsPaused) PropertyChanged?.Invoke(new PropertyChangedEventArgs(node, propertyName));
        }

        public void RaiseSizeChanged(SizeChangedEventArgs e) { if (!IsPaused) SizeChanged?.Invoke(e); }
        public void RaiseLabelsChanged(CollectionExEventArgs e) { if (!IsPaused) LabelsChanged?.Invoke(e); }
        public void RaiseNodeCollectionChanged(CollectionExEventArgs e) { if (!IsPaused) NodeCollectionChanged?.Invoke(e); }
    }

    /// <summary>The view's event sink: adds magnification and selection events.</summary>
    [Serializable]
    public class ViewerEventSink : EventSink
    {
        [field: NonSerialized] public event ViewMagnificationEventHandler MagnificationChanged;
        [field: NonSerialized] public event NodeSelectedEventHandler NodeSelected;
        [field: NonSerialized] public event NodeSelectedEventHandler NodeDeselected;

        public void RaiseMagnificationChanged(ViewMagnificationEventArgs e) { if (!IsPaused) MagnificationChanged?.Invoke(e); }
        public void RaiseNodeSelected(NodeSelectedEventArgs e) { if (!IsPaused) NodeSelected?.Invoke(e); }
        public void RaiseNodeDeselected(NodeSelectedEventArgs e) { if (!IsPaused) NodeDeselected?.Invoke(e); }
    }

    /// <summary>Brackets edits into named actions; no undo stack is kept, so completing a record only notifies.</summary>
    [Serializable]
    public class HistoryManager
    {
        private int m_pauseCount;
        private int m_atomicDepth;

        [field: NonSerialized] public event EventHandler RecordComplete;
        [field: NonSerialized] public event EventHandler RedoCommandCompleted;

        public bool Enabled { get; private set; } = true;
        public bool IsPaused { get { return m_pauseCount > 0; } }
        public void Stop() { Enabled = false; }
        public void Start() { Enabled = true; }
        public void Pause() { m_pauseCount++; }
        public void Resume() { if (m_pauseCount > 0) m_pauseCount--; }
        /// <summary>
        /// The action name is ignored here. The library's history keeps it as the label of the
        /// recorded action.
        /// </summary>
        public void StartAtomicAction(string name) { m_atomicDepth++; }

        public void EndAtomicAction()
        {
            if (m_atomicDepth > 0 && --m_atomicDepth == 0 && Enabled && !IsPaused)
                RecordComplete?.Invoke(this, EventArgs.Empty);
        }

        protected void OnRedoCommandCompleted() { RedoCommandCompleted?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>Brackets moves of linked nodes; links follow their ports as they are read, so ending only notifies.</summary>
    [Serializable]
    public class LinkManager
    {
        private int m_depth;
        [field: NonSerialized] public event EventHandler SynhronizeCompleted;

        public void BeginSynchronization() { m_depth++; }

        public void EndSynchronization()
        {
            if (m_depth > 0 && --m_depth == 0)
                SynhronizeCompleted?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Brackets changes of crossing links; bridges are not drawn here, so ending only notifies.</summary>
    [Serializable]
    public class BridgeManager
    {
        private int m_depth;
        [field: NonSerialized] public event EventHandler BridgeGenerationCompleted;

        public void BeginUpdateIntersection() { m_depth++; }

        public void EndUpdateIntersection()
        {
            if (m_depth > 0 && --m_depth == 0)
                BridgeGenerationCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Syncfusion.Windows.Forms.Diagram
{
    /// <summary>Marks an event handler that must run before other handlers of the same event.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class EventHandlerPriorityAttribute : Attribute
    {
        public EventHandlerPriorityAttribute(bool highPriority) { HighPriority = highPriority; }
        public bool HighPriority { get; }
    }
}
