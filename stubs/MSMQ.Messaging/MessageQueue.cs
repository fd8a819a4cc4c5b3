// Stand-in for the MSMQ.Messaging package (Windows Message Queuing, which these machines lack).
// A queue is a folder under the queue root (environment variable MSMQ_QUEUE_ROOT, else <temp>/msmq)
// named after the queue path without its machine part, lower-cased as queue names are not
// case-sensitive; each message is one file in it, so every process on this machine shares the
// queue. A message file is written under a temporary name and then renamed, and a receive claims
// the file by renaming it, so two readers never take the same message. Messages are kept in send
// order; one whose TimeToBeReceived has passed is discarded instead of being read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IOPath = System.IO.Path;

namespace MSMQ.Messaging
{
    public class MessageQueue
    {
        internal static readonly TimeSpan InfiniteTimeout = TimeSpan.FromMilliseconds(uint.MaxValue);

        private const string MESSAGE_EXTENSION = ".msg";
        private static readonly TimeSpan POLL_INTERVAL = TimeSpan.FromMilliseconds(20);
        private static long _lastOrderKey;

        public MessageQueue()
        {
        }

        public MessageQueue(string path) : this(path, false)
        {
        }

        public MessageQueue(string path, bool sharedModeDenyReceive)
        {
            Path = path;
            DenySharedReceive = sharedModeDenyReceive;
        }

        public MessageQueue(string path, bool sharedModeDenyReceive, bool enableCache) : this(path, sharedModeDenyReceive)
        {
        }

        public string Path { get; }

        public bool DenySharedReceive { get; set; }

        public IMessageFormatter Formatter { get; set; }

        public MessagePropertyFilter MessageReadPropertyFilter { get; } = new MessagePropertyFilter();

        public static bool Exists(string path) =>
            Directory.Exists(FolderOf(path));

        public static MessageQueue Create(string path, bool transactional)
        {
            string folder = FolderOf(path);
            if (Directory.Exists(folder))
            {
                throw new MessageQueueException(MessageQueueErrorCode.QueueExists);
            }
            Directory.CreateDirectory(folder);
            return new MessageQueue(path);
        }

        public static void Delete(string path)
        {
            string folder = FolderOf(path);
            if (!Directory.Exists(folder))
            {
                throw new MessageQueueException(MessageQueueErrorCode.QueueNotFound);
            }
            Directory.Delete(folder, true);
        }

        public void SetPermissions(string user, MessageQueueAccessRights rights)
        {
            // The queue folder carries the file system's permissions.
        }

        public void Send(object obj)
        {
            string folder = ExistingFolder();
            Message message = obj as Message ?? new Message(obj, null);
            string temporary = IOPath.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
            string id;
            using (FileStream stream = File.Create(temporary))
            {
                id = message.WriteTo(stream, Formatter);
            }
            File.Move(temporary, IOPath.Combine(folder, NextOrderKey().ToString("D19") + "_" + id + MESSAGE_EXTENSION));
        }

        public IAsyncResult BeginReceive(TimeSpan timeout, object stateObject, AsyncCallback callback) =>
            Begin(WaitAsync(null, true, timeout), stateObject, callback);

        public Message EndReceive(IAsyncResult asyncResult) =>
            ((Task<Message>)asyncResult).GetAwaiter().GetResult();

        public IAsyncResult BeginPeek(TimeSpan timeout, object stateObject, AsyncCallback callback) =>
            Begin(WaitAsync(null, false, timeout), stateObject, callback);

        public Message EndPeek(IAsyncResult asyncResult) =>
            ((Task<Message>)asyncResult).GetAwaiter().GetResult();

        public Message PeekById(string id, TimeSpan timeout) =>
            WaitAsync(id, false, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public Message ReceiveById(string id, TimeSpan timeout) =>
            WaitAsync(id, true, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public Message ReceiveById(string id) =>
            Find(id, true) ?? throw new InvalidOperationException("The message with the specified id was not found in the queue.");

        public Message[] GetAllMessages() =>
            MessageFiles().Select(Load).Where(message => message != null).ToArray();

        public MessageEnumerator GetMessageEnumerator2() =>
            new MessageEnumerator(MessageFiles().ToList(), Load);

        public void Close()
        {
            // Nothing stays open between calls.
        }

        internal static string FolderOf(string path)
        {
            string root = Environment.GetEnvironmentVariable("MSMQ_QUEUE_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                root = IOPath.Combine(IOPath.GetTempPath(), "msmq");
            }
            // ".\PRIVATE$\Name" and "machine\PRIVATE$\Name" name the same local queue.
            string[] parts = path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            IEnumerable<string> names = parts.Length > 1 ? parts.Skip(1) : parts;
            return IOPath.Combine(new[] { root }.Concat(names.Select(name => name.ToLowerInvariant())).ToArray());
        }

        private string ExistingFolder()
        {
            string folder = FolderOf(Path);
            if (!Directory.Exists(folder))
            {
                throw new MessageQueueException(MessageQueueErrorCode.QueueNotFound);
            }
            return folder;
        }

        private IEnumerable<string> MessageFiles() =>
            Directory.GetFiles(ExistingFolder(), "*" + MESSAGE_EXTENSION)
                .Where(file => file.EndsWith(MESSAGE_EXTENSION, StringComparison.Ordinal))
                .OrderBy(file => IOPath.GetFileName(file), StringComparer.Ordinal);

        /// <summary>
        /// Reads a message file; null when another reader took it meanwhile or it has expired, in
        /// which case it is discarded.
        /// </summary>
        private Message Load(string file)
        {
            Message message;
            try
            {
                using (FileStream stream = File.OpenRead(file))
                {
                    message = Message.ReadFrom(stream, Formatter);
                }
            }
            catch (FileNotFoundException)
            {
                return null;
            }
            if (message.HasExpired)
            {
                Remove(file);
                return null;
            }
            return message;
        }

        /// <summary>
        /// The first message of the queue, or the one with the given id; taken off the queue when
        /// remove is set. Null when there is none.
        /// </summary>
        private Message Find(string id, bool remove)
        {
            IEnumerable<string> files = MessageFiles();
            if (id != null)
            {
                files = files.Where(file => IOPath.GetFileName(file).EndsWith("_" + id + MESSAGE_EXTENSION, StringComparison.Ordinal));
            }
            foreach (string file in files)
            {
                Message message = Load(file);
                if (message != null && (!remove || Remove(file)))
                {
                    return message;
                }
            }
            return null;
        }

        /// <summary>
        /// Claims the file by renaming it, then deletes it; false when another reader claimed it first.
        /// </summary>
        private static bool Remove(string file)
        {
            string claimed = file + "." + Guid.NewGuid().ToString("N");
            try
            {
                File.Move(file, claimed);
            }
            catch (IOException)
            {
                return false;
            }
            File.Delete(claimed);
            return true;
        }

        private async Task<Message> WaitAsync(string id, bool remove, TimeSpan timeout)
        {
            DateTime deadline = timeout > DateTime.MaxValue - DateTime.UtcNow ? DateTime.MaxValue : DateTime.UtcNow + timeout;
            while (true)
            {
                Message message = Find(id, remove);
                if (message != null)
                {
                    return message;
                }
                if (DateTime.UtcNow >= deadline)
                {
                    throw new MessageQueueException(MessageQueueErrorCode.IOTimeout);
                }
                await Task.Delay(POLL_INTERVAL).ConfigureAwait(false);
            }
        }

        private static IAsyncResult Begin(Task<Message> operation, object stateObject, AsyncCallback callback)
        {
            TaskCompletionSource<Message> result = new TaskCompletionSource<Message>(stateObject);
            operation.ContinueWith(done =>
            {
                if (done.IsFaulted)
                {
                    result.SetException(done.Exception.InnerExceptions);
                }
                else
                {
                    result.SetResult(done.Result);
                }
                callback?.Invoke(result.Task);
            }, TaskScheduler.Default);
            return result.Task;
        }

        /// <summary>
        /// Send order within this process; the clock orders sends across processes.
        /// </summary>
        private static long NextOrderKey()
        {
            while (true)
            {
                long last = Interlocked.Read(ref _lastOrderKey);
                long next = Math.Max(last + 1, DateTime.UtcNow.Ticks);
                if (Interlocked.CompareExchange(ref _lastOrderKey, next, last) == last)
                {
                    return next;
                }
            }
        }
    }
}
