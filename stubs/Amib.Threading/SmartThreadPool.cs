// Stand-in for Amib.Threading's SmartThreadPool (not served by any registry): a pool and its work-item groups whose
// items run on the .NET thread pool; a group runs at most its concurrency of items at a time, in queue order.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Amib.Threading
{
    public enum CallToPostExecute { Never, WhenWorkItemCanceled, WhenWorkItemNotCanceled, Always }

    public delegate object WorkItemCallback(object state);

    public delegate void PostExecuteWorkItemCallback(IWorkItemResult wir);

    public interface IWorkItemResult
    {
        object State { get; }
        object Exception { get; }
        object GetResult(out Exception e);
    }

    public interface IWorkItemsGroup
    {
        void Start();
        IWorkItemResult QueueWorkItem(WorkItemCallback callback, object state, PostExecuteWorkItemCallback postExecuteWorkItemCallback, CallToPostExecute callToPostExecute);
    }

    internal class WorkItem : IWorkItemResult
    {
        private readonly ManualResetEvent _done = new ManualResetEvent(false);
        private object _result;

        public WorkItem(WorkItemCallback callback, object state, PostExecuteWorkItemCallback post, CallToPostExecute when)
        {
            Callback = callback;
            State = state;
            Post = post;
            When = when;
        }

        public WorkItemCallback Callback { get; }
        public PostExecuteWorkItemCallback Post { get; }
        public CallToPostExecute When { get; }
        public object State { get; }
        public object Exception { get; private set; }

        public object GetResult(out Exception e)
        {
            _done.WaitOne();
            e = Exception as Exception;
            return _result;
        }

        public void Execute()
        {
            try
            {
                _result = Callback(State);
            }
            catch (Exception ex)
            {
                Exception = ex;
            }
            _done.Set();
            // Any setting but Never runs the callback, WhenWorkItemCanceled included;
            // SmartThreadPool calls it under that setting only for canceled items.
            if (Post != null && When != CallToPostExecute.Never)
                Post(this);
        }
    }

    public class WorkItemsGroup : IWorkItemsGroup
    {
        private readonly int _concurrency;
        private readonly Queue<WorkItem> _queue = new Queue<WorkItem>();
        private int _running;
        private bool _started = true;

        public WorkItemsGroup(int concurrency)
        {
            _concurrency = concurrency;
        }

        public void Start()
        {
            lock (_queue) _started = true;
            Pump();
        }

        public IWorkItemResult QueueWorkItem(WorkItemCallback callback, object state, PostExecuteWorkItemCallback postExecuteWorkItemCallback, CallToPostExecute callToPostExecute)
        {
            var item = new WorkItem(callback, state, postExecuteWorkItemCallback, callToPostExecute);
            lock (_queue) _queue.Enqueue(item);
            Pump();
            return item;
        }

        private void Pump()
        {
            lock (_queue)
            {
                while (_started && _running < _concurrency && _queue.Count > 0)
                {
                    WorkItem item = _queue.Dequeue();
                    _running++;
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        item.Execute();
                        lock (_queue) _running--;
                        Pump();
                    });
                }
            }
        }
    }

    public class SmartThreadPool : WorkItemsGroup
    {
        public SmartThreadPool() : base(int.MaxValue)
        {
        }

        public IWorkItemsGroup CreateWorkItemsGroup(int concurrency)
        {
            return new WorkItemsGroup(concurrency);
        }

        /// <summary>
        /// Does nothing in this stub, unlike SmartThreadPool, whose Shutdown stops the pool's
        /// threads.
        /// </summary>
        public void Shutdown(bool forceAbort, int millisecondsTimeout)
        {
        }
    }
}
