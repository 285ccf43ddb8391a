// Part of the stand-in for a phone's Xamarin.Forms platform: the main thread's queue, its
// SynchronizationContext and the timers that run on it.
using System;
using System.Collections.Concurrent;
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
        int busy;

        public Thread Thread { get; } = Thread.CurrentThread;

        public override void Post(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread)
                d(state);
            else
                using (var done = new ManualResetEventSlim())
                {
                    Invoke(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
        }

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
        /// Work off this thread that the app waits for, such as a page being fetched.
        /// </summary>
        public void BeginWork() => Interlocked.Increment(ref busy);

        public void EndWork(Action then)
        {
            Invoke(() => { Interlocked.Decrement(ref busy); then(); });
        }

        /// <summary>
        /// Runs the queue until it has been empty for a moment, no timer is about to fire and no
        /// outside work is pending; beforeIdle may queue more.
        /// </summary>
        public void RunUntilIdle(Action beforeIdle)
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
                if (DateTime.Now - quietSince > Quiet && busy == 0 && !timers.Values.Any(due => due - DateTime.Now < SoonDue))
                {
                    beforeIdle();
                    if (queue.IsEmpty && busy == 0)
                        return;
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
}
