// Stand-in for Mono.Android's Android.App: the application and activity classes, the activity
// attribute the device reads to find the launcher, dialogs, and the main thread's synchronization
// context. The lifecycle callbacks are driven by the phone (AndroidDevice.Phone).
using System;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidDevice;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public LaunchMode LaunchMode { get; set; }
    }

    public partial class Application : ContextWrapper
    {
        /// <summary>The application's context, set when the phone starts the app's process.</summary>
        public static Context Context { get; internal set; }
    }

    public partial class Activity : ContextWrapper
    {
        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        /// <summary>Back on the task's root activity moves the task to the background, as Android 12 and later do.</summary>
        public virtual void OnBackPressed()
        {
            MoveTaskToBack(true);
        }

        public bool MoveTaskToBack(bool nonRoot)
        {
            Phone.Current.MoveToBackground();
            return true;
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            if (Phone.Current.FinishStartedActivity(this))
                return;
            Phone.Current.MoveToBackground();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        internal void PerformStart() => OnStart();

        internal void PerformRestart() => OnRestart();

        internal void PerformResume() => OnResume();

        internal void PerformPause() => OnPause();

        internal void PerformStop() => OnStop();

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }

    /// <summary>A window over the activity; the phone lists the ones showing on its screen.</summary>
    public partial class Dialog : Java.Lang.Object
    {
        public Dialog(Context context)
        {
        }

        internal bool Cancelable { get; private set; } = true;

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public virtual void Show()
        {
            Phone.Current.ShowDialog(this);
        }

        public virtual void Dismiss()
        {
            Phone.Current.DismissDialog(this);
        }

        /// <summary>The dialog as the phone's screen prints it.</summary>
        internal virtual string Text => "";

        /// <summary>Presses the button with this text; false if there is none.</summary>
        internal virtual bool Answer(string reply)
        {
            return false;
        }

        /// <summary>The back key: a cancelable dialog closes.</summary>
        internal virtual void Cancel()
        {
            if (Cancelable)
                Dismiss();
        }
    }

    /// <summary>A spinner with a message, shown while the app is busy.</summary>
    public partial class ProgressDialog : Dialog
    {
        private string message;

        public ProgressDialog(Context context)
            : base(context)
        {
        }

        public bool Indeterminate { get; set; }

        public void SetMessage(string message)
        {
            this.message = message;
        }

        internal override string Text => string.IsNullOrEmpty(message) ? "(busy)" : "(busy: " + message + ")";
    }

    /// <summary>The main thread's synchronization context: continuations are posted to the main looper.</summary>
    internal sealed class SyncContext : SynchronizationContext
    {
        private readonly Handler handler = new Handler(Looper.MainLooper);

        public override void Post(SendOrPostCallback d, object state)
        {
            handler.Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Looper.MainLooper.Thread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                handler.Post(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
