// Stand-in for the phone's main (UI) thread: one thread that runs posted work in order. Async void
// handlers report to it, so it is idle only when its queue is empty and none of them is running.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PhoneStandIn
{
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Work, object State)> _Queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread _Thread;
        readonly object _Lock = new object();
        int _Busy;
        Exception _Failure;

        public event Action<Exception> Failed;

        public MainThread()
        {
            _Thread = new Thread(Loop) { IsBackground = true, Name = "phone main thread" };
            _Thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _Thread;

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback work, object state)
        {
            lock (_Lock)
            {
                if (_Queue.IsAddingCompleted)
                    return;
                _Busy++;
                _Queue.Add((work, state));
            }
        }

        /// <summary>
        /// Unlike the base SynchronizationContext, whose OperationStarted and OperationCompleted do
        /// nothing, these count in _Busy. An async void method started on this thread therefore
        /// keeps WaitIdle waiting until it ends.
        /// </summary>
        public override void OperationStarted()
        {
            lock (_Lock)
                _Busy++;
        }

        public override void OperationCompleted() => Done();

        void Done()
        {
            lock (_Lock)
            {
                _Busy--;
                if (_Busy == 0)
                    Monitor.PulseAll(_Lock);
            }
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (work, state) in _Queue.GetConsumingEnumerable())
            {
                try
                {
                    work(state);
                }
                catch (Exception e)
                {
                    lock (_Lock)
                        _Failure ??= e;
                    Failed?.Invoke(e);
                }
                finally
                {
                    Done();
                }
            }
        }

        /// <summary>
        /// Waits until nothing is queued or running; rethrows the first failure on the thread.
        /// </summary>
        public void WaitIdle(TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            lock (_Lock)
            {
                while (_Busy > 0)
                {
                    var left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_Lock, left))
                        throw new TimeoutException("the phone's main thread stayed busy");
                }
                var failure = _Failure;
                _Failure = null;
                if (failure != null)
                    throw new InvalidOperationException("the app failed on the main thread: " + failure.Message, failure);
            }
        }

        public void Stop()
        {
            lock (_Lock)
                _Queue.CompleteAdding();
        }
    }
}
