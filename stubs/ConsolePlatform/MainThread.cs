// Part of the stand-in for a phone's Xamarin.Forms platform: the main thread's queue, its
// SynchronizationContext and the timers that run on it.
using System;
using System.Collections.Concurrent;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Threading;

namespace ConsolePlatform
{
    class MainThread : SynchronizationContext
    {
        // How long the queue stays empty before the app counts as settled, and how soon a timer
        // must be due to be waited for.
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(700);
        static readonly TimeSpan SoonDue = TimeSpan.FromMilliseconds(1500);

        readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        readonly AutoResetEvent signal = new AutoResetEvent(false);
        readonly ConcurrentDictionary<Timer, DateTime> timers = new ConcurrentDictionary<Timer, DateTime>();
        readonly HttpRequests httpRequests = new HttpRequests();

        public Thread Thread { get; } = Thread.CurrentThread;

        public override void Post(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public void Invoke(Action action)
        {
            queue.Enqueue(action);
            signal.Set();
        }

        /// <summary>
        /// Runs callback on this thread after each interval while it returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Invoke(() =>
            {
                if (callback())
                    timers[timer] = DateTime.Now + interval;
                else if (timers.TryRemove(timer, out DateTime __))
                    timer.Dispose();
            }), null, interval, interval);
            timers[timer] = DateTime.Now + interval;
        }

        /// <summary>
        /// Runs the queue until it and the app's HTTP requests have been quiet for a moment and no
        /// timer is about to fire; beforeIdle returns true when it has started more.
        /// </summary>
        public void RunUntilIdle(Func<bool> beforeIdle)
        {
            DateTime quietSince = DateTime.Now;
            while (true)
            {
                if (queue.TryDequeue(out Action action))
                {
                    action();
                    quietSince = DateTime.Now;
                    continue;
                }
                var lastActivity = quietSince > httpRequests.LastActivity ? quietSince : httpRequests.LastActivity;
                if (DateTime.Now - lastActivity > Quiet && httpRequests.InFlight == 0 && !timers.Values.Any(due => due - DateTime.Now < SoonDue))
                {
                    if (!beforeIdle())
                        return;
                    quietSince = DateTime.Now;
                }
                signal.WaitOne(50);
            }
        }

        public void RunFor(TimeSpan time)
        {
            DateTime end = DateTime.Now + time;
            while (DateTime.Now < end)
            {
                if (queue.TryDequeue(out Action action))
                    action();
                else
                    signal.WaitOne(50);
            }
        }
    }

    /// <summary>
    /// Counts the HTTP requests under way in this process, from the events of .NET's HTTP stack,
    /// which the app's web requests and the web view both go through.
    /// </summary>
    class HttpRequests : EventListener
    {
        int inFlight;

        public int InFlight => inFlight;

        // When a request last started or ended.
        public DateTime LastActivity { get; private set; }

        protected override void OnEventSourceCreated(EventSource eventSource)
        {
            if (eventSource.Name == "System.Net.Http")
                EnableEvents(eventSource, EventLevel.Informational);
        }

        protected override void OnEventWritten(EventWrittenEventArgs eventData)
        {
            if (eventData.EventName == "RequestStart")
                Interlocked.Increment(ref inFlight);
            else if (eventData.EventName == "RequestStop")
                Interlocked.Decrement(ref inFlight);
            else
                return;
            LastActivity = DateTime.Now;
        }
    }
}
