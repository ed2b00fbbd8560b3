// Stand-in for Mono.Android's Android.OS: bundles, the build description of the phone, and the
// main thread's looper and handlers (the message queue every UI callback goes through).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public interface IParcelable
    {
    }

    /// <summary>A map of values by key, as Android passes between components.</summary>
    public partial class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutString(string key, string value)
        {
            values[key] = value;
        }

        public string GetString(string key)
        {
            return Get(key) as string;
        }

        public void PutStringArray(string key, string[] value)
        {
            values[key] = value;
        }

        public string[] GetStringArray(string key)
        {
            return Get(key) as string[];
        }

        public void PutBundle(string key, Bundle value)
        {
            values[key] = value;
        }

        public Bundle GetBundle(string key)
        {
            return Get(key) as Bundle;
        }

        public void PutParcelableArray(string key, IParcelable[] value)
        {
            values[key] = value;
        }

        public IParcelable[] GetParcelableArray(string key)
        {
            return Get(key) as IParcelable[];
        }

        internal object Get(string key)
        {
            return values.TryGetValue(key, out var value) ? value : null;
        }

        internal void Put(string key, object value)
        {
            values[key] = value;
        }
    }

    /// <summary>What the phone says it is; the device sets it from its start options.</summary>
    public static partial class Build
    {
        public static string Manufacturer { get; internal set; } = "Google";

    }

    public static partial class SystemClock
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        public static long UptimeMillis()
        {
            return clock.ElapsedMilliseconds;
        }
    }

    /// <summary>
    /// A thread's message loop. Messages run in order of their due time; when nothing is due the
    /// idle handlers run (the platform's layout pass), then the thread waits.
    /// </summary>
    public sealed partial class Looper
    {
        [ThreadStatic]
        private static Looper current;

        private readonly object gate = new object();
        private readonly List<Message> queue = new List<Message>();
        private bool quitting;
        private bool running;
        private bool idleDue = true;

        private Looper(Thread thread)
        {
            Thread = thread;
        }

        public static Looper MainLooper { get; private set; }

        public Thread Thread { get; }

        /// <summary>Runs when the queue has nothing due after some work was done.</summary>
        internal event Action Idle;

        /// <summary>Counts the messages run, so a watcher can tell whether anything ran since it last looked.</summary>
        internal long Generation { get; private set; }

        /// <summary>True while no message runs and none is due now.</summary>
        internal bool IsIdle
        {
            get
            {
                lock (gate)
                {
                    return !running && !idleDue && (queue.Count == 0 || queue[0].Due > SystemClock.UptimeMillis());
                }
            }
        }

        public static void Prepare()
        {
            current = new Looper(Thread.CurrentThread);
        }

        public static void PrepareMainLooper()
        {
            Prepare();
            MainLooper = current;
        }

        public static void Loop()
        {
            current.Run();
        }

        public void Quit()
        {
            lock (gate)
            {
                quitting = true;
                Monitor.PulseAll(gate);
            }
        }

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (gate)
            {
                var message = new Message { Action = action, Due = SystemClock.UptimeMillis() + Math.Max(0, delayMillis) };
                var index = queue.FindIndex(m => m.Due > message.Due);
                queue.Insert(index < 0 ? queue.Count : index, message);
                Monitor.PulseAll(gate);
            }
        }

        internal void Remove(Action action)
        {
            lock (gate)
            {
                queue.RemoveAll(m => m.Action == action);
            }
        }

        private void Run()
        {
            while (true)
            {
                Action next = null;
                bool idle = false;
                lock (gate)
                {
                    while (next == null && !idle)
                    {
                        if (quitting)
                            return;
                        var now = SystemClock.UptimeMillis();
                        if (queue.Count > 0 && queue[0].Due <= now)
                        {
                            next = queue[0].Action;
                            queue.RemoveAt(0);
                        }
                        else if (idleDue)
                        {
                            idle = true;
                        }
                        else
                        {
                            var wait = queue.Count > 0 ? (int)Math.Min(queue[0].Due - now, 1000) : 1000;
                            Monitor.Wait(gate, Math.Max(1, wait));
                        }
                    }
                    running = true;
                }
                try
                {
                    if (next != null)
                        next();
                    else
                        Idle?.Invoke();
                }
                finally
                {
                    lock (gate)
                    {
                        running = false;
                        Generation++;
                        // After a message the idle handlers run once more; after the idle handlers
                        // the loop waits for the next message.
                        idleDue = next != null;
                    }
                }
            }
        }

        private class Message
        {
            public Action Action;
            public long Due;
        }
    }

    /// <summary>Posts work to a looper's thread.</summary>
    public partial class Handler : Java.Lang.Object
    {
        public Handler(Looper looper)
        {
            Looper = looper ?? throw new InvalidOperationException("Can't create handler inside thread that has not called Looper.prepare()");
        }

        public Looper Looper { get; }

        public bool Post(Action action)
        {
            Looper.Enqueue(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Looper.Enqueue(action, delayMillis);
            return true;
        }

        public void RemoveCallbacks(Action action)
        {
            Looper.Remove(action);
        }
    }
}
