// Stand-in for Windows Phone 8's UI thread (System.Windows.Threading, Deployment): one thread runs the
// queued work; the synchronization context posts to it, and timers tick on it.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace System.Windows
{
    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public System.Windows.Threading.Dispatcher Dispatcher { get; } = new System.Windows.Threading.Dispatcher();
    }
}

namespace System.Windows.Threading
{
    /// <summary>The UI thread: started on first use, it runs the queued actions in order, forever.</summary>
    public class Dispatcher
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly object gate = new object();
        private Thread thread;

        public bool CheckAccess()
        {
            return thread != null && Thread.CurrentThread == thread;
        }

        public void BeginInvoke(Action action)
        {
            EnsureStarted();
            queue.Add(action);
        }

        /// <summary>Host-facing: runs the action on the UI thread and waits for it; its exception is rethrown.</summary>
        public void Invoke(Action action)
        {
            Invoke<object>(() =>
            {
                action();
                return null;
            });
        }

        /// <summary>Host-facing: runs the function on the UI thread and returns its result; its exception is rethrown.</summary>
        public T Invoke<T>(Func<T> function)
        {
            if (CheckAccess())
            {
                return function();
            }
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            BeginInvoke(() =>
            {
                try
                {
                    done.SetResult(function());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        private void EnsureStarted()
        {
            lock (gate)
            {
                if (thread != null)
                {
                    return;
                }
                // The UI thread is a background thread made on the first BeginInvoke, so
                // CheckAccess is false on every thread until then and the thread ends with the
                // process; on the phone the UI thread runs from launch.
                thread = new Thread(Run) { IsBackground = true, Name = "UI thread" };
                thread.Start();
            }
        }

        private void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // An exception from a queued action is only printed here and the loop goes on;
                    // on the phone it raises Application.UnhandledException, which ends the app
                    // unless handled.
                    Console.Error.WriteLine("UI thread: unhandled exception: " + e);
                }
            }
        }
    }

    public class DispatcherSynchronizationContext : SynchronizationContext
    {
        public DispatcherSynchronizationContext(Dispatcher dispatcher) { Dispatcher = dispatcher; }
        internal Dispatcher Dispatcher { get; }

        public override void Post(SendOrPostCallback d, object state)
        {
            Dispatcher.BeginInvoke(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Dispatcher.Invoke(() => d(state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }

    /// <summary>Ticks on the UI thread every Interval from Start until Stop.</summary>
    public class DispatcherTimer
    {
        private readonly object gate = new object();
        private int generation;
        private bool running;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            int started;
            lock (gate)
            {
                started = ++generation;
                running = true;
            }
            Schedule(started);
        }

        public void Stop()
        {
            lock (gate)
            {
                generation++;
                running = false;
            }
        }

        private bool IsCurrent(int started)
        {
            lock (gate)
            {
                return running && generation == started;
            }
        }

        private void Schedule(int started)
        {
            Task.Delay(Interval).ContinueWith(_ => Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (!IsCurrent(started))
                {
                    return;
                }
                Tick?.Invoke(this, EventArgs.Empty);
                if (IsCurrent(started))
                {
                    Schedule(started);
                }
            }));
        }
    }
}
