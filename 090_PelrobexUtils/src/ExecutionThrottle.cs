using Pelrobex.Utils;
namespace Pelrobex.Utils
{
    using System;
    using System.Threading;

    /// <summary>
    /// Injectable utility class to limit the rate of action for the respective process. 
    /// </summary>
    public class ExecutionThrottle : IDisposable
    {
        private readonly SemaphoreSlim _semaphore;

        private TimeSpan _throttleInterval;
        private ManualResetEvent _eventReset;
        private DateTime _lastRun;

        private int _enabled;
        private int _abort;
        
        public ExecutionThrottle(int size, int ttl)
        {
            ExceptionExtensions.Check<ArgumentException>(size > 0, UtilsRsrc.EXECUTION_THROTTLE_SIZE);

            TTL = ttl;
            Enable = true;
            _lastRun = DateTime.MinValue;
            _eventReset = new ManualResetEvent(false);
            _semaphore = new SemaphoreSlim(size, size);
        }

        /// <summary>
        /// Enables the throttle. Setting to <c>false</c> will ensure that the respective process will run and could collide with the <see cref="ExecutionThrottle"/> instance configured.
        /// </summary>
        public bool Enable
        {
            get
            {
                return Interlocked.CompareExchange(ref _enabled, 1, 1) == 1;
            }
            set
            {
                Interlocked.Exchange(ref _enabled, value ? 1 : 0);
            }
        }

        /// <summary>
        /// The amount of time to delay any other process request that gets placed against the given throttle.
        /// </summary>
        public int TTL
        {
            get
            {
                return (int)_throttleInterval.TotalMilliseconds;
            }

            set
            {
                _throttleInterval = TimeSpan.FromMilliseconds(value);
            }
        }

        /// <summary>
        /// Will register the respective process against the <see cref="ExecutionThrottle"/>. From here the <see cref="ExecutionThrottle"/> instance will determine if the represented process can run immediately or if the process must wait till the configured <see cref="ExecutionThrottle.TTL"/> has been met.
        /// </summary>
        public void RegisterAction()
        {
            if (Interlocked.CompareExchange(ref _enabled, 1, 1) != 1)
                return;
           
            try
            {
                _semaphore.Wait();

                DateTime now = DateTime.Now;
                TimeSpan throttle = _throttleInterval - (now - _lastRun);
                throttle = throttle < TimeSpan.Zero ? TimeSpan.Zero : throttle;

                _eventReset.WaitOne(throttle);
            }
            finally
            {
                _lastRun = DateTime.Now;
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">If being called from <see cref="Dispose()" />, otherwise being called by runtime through destructor</param>
        protected virtual void Dispose(bool disposing)
        {
            Enable = false;

            if (disposing)
            {
                Interlocked.Exchange(ref _abort, 1);

                _eventReset?.Close();
                _eventReset = null;
            }
        }

        /// <summary>
        /// Cleanup object if not already done so.
        /// </summary>
        ~ExecutionThrottle()
        {
            Dispose(false);
        }
    }
}
