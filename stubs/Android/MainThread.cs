// Stand-in for Android's UI thread (its Looper): one thread running the app's work in order, installed as its
// SynchronizationContext, so awaits made there come back there. Not a library's API.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Stubs
{
    public sealed class MainThread : SynchronizationContext
    {
        public static MainThread Instance { get; } = new MainThread();

        readonly object sync = new object();
        readonly Queue<(SendOrPostCallback Callback, object State)> queue = new Queue<(SendOrPostCallback, object)>();
        readonly Thread thread;
        bool running;
        static int httpRequests;

        /// <summary>Exceptions nothing caught on the main thread (the app would have crashed), oldest first.</summary>
        public List<Exception> Crashes { get; } = new List<Exception>();

        MainThread()
        {
            // Requests in flight count as work in progress for WaitIdle.
            ActivitySource.AddActivityListener(new ActivityListener
            {
                ShouldListenTo = source => source.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> options) => ActivitySamplingResult.PropagationData,
                ActivityStarted = activity => Interlocked.Increment(ref httpRequests),
                ActivityStopped = activity => Interlocked.Decrement(ref httpRequests)
            });
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                (SendOrPostCallback Callback, object State) work;
                lock (sync)
                {
                    while (queue.Count == 0)
                        Monitor.Wait(sync);
                    work = queue.Dequeue();
                    running = true;
                }
                try
                {
                    work.Callback(work.State);
                }
                catch (Exception e)
                {
                    lock (Crashes) Crashes.Add(e);
                    Console.Error.WriteLine(e);
                }
                lock (sync) running = false;
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (sync)
            {
                queue.Enqueue((d, state));
                Monitor.PulseAll(sync);
            }
        }

        public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs the action on the main thread and waits for it; its exception is thrown to the caller.</summary>
        public void Run(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public T Run<T>(Func<T> function)
        {
            T result = default;
            Run(() => { result = function(); });
            return result;
        }

        int idleWorkers;

        /// <summary>Thread-pool threads running work, the caller's own thread left out.</summary>
        static int BusyWorkers()
        {
            ThreadPool.GetMaxThreads(out var max, out _);
            ThreadPool.GetAvailableThreads(out var available, out _);
            return max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
        }

        /// <summary>Called before the app starts: the thread-pool threads busy then are not the app's work (its Task.Run).</summary>
        public void MarkIdleWorkers() => idleWorkers = BusyWorkers();

        /// <summary>Returns true once the main thread has had nothing to do, with no HTTP request or thread-pool work
        /// pending, for the quiet time; false if that did not happen before the timeout.</summary>
        public bool WaitIdle(int timeoutMilliseconds = 30000, int quietMilliseconds = 200)
        {
            var clock = Stopwatch.StartNew();
            var quietSince = 0L;
            while (clock.ElapsedMilliseconds < timeoutMilliseconds)
            {
                bool busy;
                lock (sync) busy = running || queue.Count > 0;
                if (busy || Volatile.Read(ref httpRequests) > 0 || ThreadPool.PendingWorkItemCount > 0 || BusyWorkers() > idleWorkers)
                    quietSince = clock.ElapsedMilliseconds;
                else if (clock.ElapsedMilliseconds - quietSince >= quietMilliseconds)
                    return true;
                Thread.Sleep(10);
            }
            return false;
        }
    }
}
