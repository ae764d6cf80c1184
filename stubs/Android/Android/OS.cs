// Stand-in for the Android platform (Android.OS): not a rebuilt Android, just enough for Sellatix's Droid code to run.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    /// <summary>Saved state handed to OnCreate; the host passes null on a first start.</summary>
    public class Bundle : Java.Lang.Object
    {
    }

    public enum BuildVersionCodes
    {
        JellyBeanMr2 = 18,
        Q = 29,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The API level this stand-in plays: Android 10.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    /// <summary>
    /// The main thread's message loop. Work posted with Device.BeginInvokeOnMainThread, timers and
    /// async continuations of the main thread wait here until the thread that pumps the loop runs them.
    /// Loop() pumps forever (the host), RunUntil() pumps until a condition holds or time is up (tests).
    /// The thread that pumps is the main thread.
    /// </summary>
    public sealed class Looper
    {
        static readonly object gate = new object();
        static readonly List<(long due, long seq, Action action)> queue = new List<(long, long, Action)>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static long sequence;
        static bool quitting;

        public static Looper MainLooper { get; } = new Looper();

        public Thread Thread { get; private set; }

        /// <summary>True when the calling thread is not the main thread.</summary>
        internal static bool IsInvokeRequired => MainLooper.Thread != System.Threading.Thread.CurrentThread;

        /// <summary>Makes the calling thread the main thread and gives it the loop's synchronization context.</summary>
        internal static void Prepare()
        {
            MainLooper.Thread = System.Threading.Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext());
        }

        internal static void Post(Action action, TimeSpan delay)
        {
            lock (gate)
            {
                long due = clock.ElapsedMilliseconds + (long)Math.Max(0, delay.TotalMilliseconds);
                var item = (due, sequence++, action);
                int i = queue.Count;
                while (i > 0 && queue[i - 1].due > due)
                    i--;
                queue.Insert(i, item);
                Monitor.PulseAll(gate);
            }
        }

        internal static void Quit()
        {
            lock (gate)
            {
                quitting = true;
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs the main thread's queue on the calling thread until the application quits.</summary>
        public static void Loop()
        {
            var previous = Enter();
            try
            {
                lock (gate)
                    quitting = false;
                while (RunNext(Timeout.Infinite))
                {
                }
            }
            finally
            {
                Leave(previous);
            }
        }

        /// <summary>
        /// Runs queued main-thread work on the calling thread until done() is true or timeoutMs have passed;
        /// returns done(). An exception thrown by queued work comes out of this call, as it would crash the app.
        /// </summary>
        public static bool RunUntil(Func<bool> done, int timeoutMs)
        {
            var previous = Enter();
            try
            {
                var limit = clock.ElapsedMilliseconds + timeoutMs;
                while (!done())
                {
                    var left = limit - clock.ElapsedMilliseconds;
                    if (left <= 0)
                        break;
                    // Short waits so that a condition changed by another thread is seen soon.
                    if (!RunNext((int)Math.Min(left, 20)))
                        break;
                }
                return done();
            }
            finally
            {
                Leave(previous);
            }
        }

        static SynchronizationContext Enter()
        {
            var previous = SynchronizationContext.Current;
            Prepare();
            return previous;
        }

        static void Leave(SynchronizationContext previous)
        {
            SynchronizationContext.SetSynchronizationContext(previous);
        }

        /// <summary>Runs one due item, waiting at most waitMs for one; false once the loop quits.</summary>
        static bool RunNext(int waitMs)
        {
            Action action = null;
            lock (gate)
            {
                var waitUntil = waitMs == Timeout.Infinite ? long.MaxValue : clock.ElapsedMilliseconds + waitMs;
                while (action == null)
                {
                    if (quitting)
                        return false;
                    var now = clock.ElapsedMilliseconds;
                    if (queue.Count > 0 && queue[0].due <= now)
                    {
                        action = queue[0].action;
                        queue.RemoveAt(0);
                        break;
                    }
                    var wakeAt = queue.Count > 0 ? Math.Min(queue[0].due, waitUntil) : waitUntil;
                    if (wakeAt <= now)
                        return true;
                    Monitor.Wait(gate, wakeAt == long.MaxValue ? Timeout.Infinite : (int)Math.Min(int.MaxValue, wakeAt - now));
                }
            }
            action();
            return true;
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Looper.Post(() => d(state), TimeSpan.Zero);

            public override void Send(SendOrPostCallback d, object state)
            {
                if (!IsInvokeRequired)
                {
                    d(state);
                    return;
                }
                using (var finished = new ManualResetEventSlim())
                {
                    Looper.Post(() => { try { d(state); } finally { finished.Set(); } }, TimeSpan.Zero);
                    finished.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
