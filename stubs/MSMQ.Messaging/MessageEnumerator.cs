// Stand-in for the MSMQ.Messaging package: a forward-only walk over the messages of a queue that
// leaves them in it. It walks the messages that were there when it was made, in send order,
// skipping those that another reader took meanwhile.
using System;
using System.Collections.Generic;

namespace MSMQ.Messaging
{
    public class MessageEnumerator
    {
        private readonly IEnumerator<string> _files;
        private readonly Func<string, Message> _load;

        internal MessageEnumerator(IEnumerable<string> files, Func<string, Message> load)
        {
            _files = files.GetEnumerator();
            _load = load;
        }

        public Message Current { get; private set; }

        public bool MoveNext()
        {
            while (_files.MoveNext())
            {
                Current = _load(_files.Current);
                if (Current != null)
                {
                    return true;
                }
            }
            Current = null;
            return false;
        }
    }
}
