// Stand-in for Mono.Android's Android.App: the activity's window, action bar, content view, menus
// and results; the time picker dialog; notifications and their manager; the keyguard, with the
// members the framework calls. Started activities, system services and the screen's windows are
// the phone's (AndroidDevice.Phone).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidDevice;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    public partial class Activity
    {
        private Window window;
        private ActionBar actionBar;

        public Window Window => window ?? (window = new Window());

        public ActionBar ActionBar => actionBar ?? (actionBar = new ActionBar());

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        /// <summary>The view SetContentView gave the activity.</summary>
        public View ContentView { get; private set; }

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        /// <summary>Shows the view, filling the phone's screen.</summary>
        public void SetContentView(View view)
        {
            ContentView = view;
            view.IsActivityContent = true;
            var metrics = Resources.DisplayMetrics;
            // This stub measures and lays out the view at once, at the full screen size. On
            // Android layout happens in a later layout pass.
            view.Measure(MeasureSpec.MakeMeasureSpec(metrics.WidthPixels, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(metrics.HeightPixels, MeasureSpecMode.Exactly));
            view.Layout(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Phone.Current.StartActivity(this, intent, requestCode);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    /// <summary>The bar over the activity: its backgrounds, home button and tabs.</summary>
    public partial class ActionBar : Java.Lang.Object
    {
        public partial class Tab : Java.Lang.Object
        {
            public string Text { get; set; }

            public View CustomView { get; private set; }

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public Tab SetCustomView(View view)
            {
                CustomView = view;
                return this;
            }
        }

        private readonly List<Tab> tabs = new List<Tab>();

        public bool HomeButtonEnabled { get; private set; }

        public bool DisplayHomeAsUpEnabled { get; private set; }

        public Drawable Background { get; private set; }

        public Drawable StackedBackground { get; private set; }

        public int TabCount => tabs.Count;

        public void SetHomeButtonEnabled(bool enabled)
        {
            HomeButtonEnabled = enabled;
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            DisplayHomeAsUpEnabled = showHomeAsUp;
        }

        public void SetBackgroundDrawable(Drawable d)
        {
            Background = d;
        }

        public void SetStackedBackgroundDrawable(Drawable d)
        {
            StackedBackground = d;
        }

        public Tab NewTab() => new Tab();

        public void AddTab(Tab tab)
        {
            tabs.Add(tab);
        }

        public void RemoveAllTabs()
        {
            tabs.Clear();
        }

        /// <summary>
        /// An index outside the tabs gives null in this stub. Android's action bar throws for such
        /// an index.
        /// </summary>
        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;
    }

    /// <summary>
    /// Asks for a time; the phone's screen shows it, and answering "HH:mm" sets that time and
    /// presses OK, which hands the time to the listener.
    /// </summary>
    public partial class TimePickerDialog : Dialog
    {
        public interface IOnTimeSetListener
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }

        private readonly IOnTimeSetListener listener;
        private readonly TimePicker picker;
        private readonly bool is24HourView;

        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView)
            : base(context)
        {
            this.listener = listener;
            this.is24HourView = is24HourView;
            picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
        }

        public void UpdateTime(int hourOfDay, int minuteOfHour)
        {
            picker.Hour = hourOfDay;
            picker.Minute = minuteOfHour;
        }

        internal override string Text => "Set time: " + (is24HourView
            ? picker.Hour.ToString("00") + ":" + picker.Minute.ToString("00")
            : ((picker.Hour + 11) % 12 + 1).ToString("00") + ":" + picker.Minute.ToString("00") + (picker.Hour < 12 ? " AM" : " PM"))
            + "  [Cancel] [OK]";

        internal override bool Answer(string reply)
        {
            if (string.Equals(reply, "Cancel", StringComparison.OrdinalIgnoreCase))
            {
                Dismiss();
                return true;
            }
            if (!string.Equals(reply, "OK", StringComparison.OrdinalIgnoreCase))
            {
                if (!DateTime.TryParseExact(reply, new[] { "H:mm", "HH:mm", "h:mm tt", "hh:mm tt" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var time))
                    return false;
                UpdateTime(time.Hour, time.Minute);
            }
            Dismiss();
            listener?.OnTimeSet(picker, picker.Hour, picker.Minute);
            return true;
        }
    }

    public partial class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";

        private Notification()
        {
        }

        public int Icon { get; private set; }

        public Bitmap LargeIcon { get; private set; }

        public Bundle Extras { get; } = new Bundle();

        public partial class Builder : Java.Lang.Object
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetSmallIcon(int icon)
            {
                notification.Icon = icon;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                notification.Extras.PutString(ExtraTitle, title);
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Extras.PutString(ExtraText, text);
                return this;
            }

            public Builder SetLargeIcon(Bitmap icon)
            {
                notification.LargeIcon = icon;
                return this;
            }

            public Notification Build() => notification;
        }
    }

    /// <summary>The phone's notification shade: one notification per id, a new one replacing the old.</summary>
    public partial class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<int, Notification> active = new Dictionary<int, Notification>();

        internal NotificationManager()
        {
        }

        public static NotificationManager FromContext(Context context)
        {
            return (NotificationManager)context.GetSystemService(Context.NotificationService);
        }

        public void Notify(int id, Notification notification)
        {
            lock (active)
                active[id] = notification;
            Phone.Current.Notice("notification: " + notification.Extras.GetString(Notification.ExtraTitle) + ": " + notification.Extras.GetString(Notification.ExtraText));
        }

        public void Cancel(int id)
        {
            lock (active)
                active.Remove(id);
        }

        public Android.Service.Notification.StatusBarNotification[] GetActiveNotifications()
        {
            lock (active)
                return active.Select(a => new Android.Service.Notification.StatusBarNotification(a.Key, a.Value)).ToArray();
        }
    }

    /// <summary>The lock screen: secure when it asks for a PIN, pattern or password.</summary>
    public partial class KeyguardManager : Java.Lang.Object
    {
        internal KeyguardManager()
        {
        }

        /// <summary>
        /// This stub starts true whatever the device has. On Android the value reflects whether a
        /// PIN, pattern or password is actually set.
        /// </summary>
        public bool IsKeyguardSecure { get; internal set; } = true;
    }
}

namespace Android.Service.Notification
{
    public partial class StatusBarNotification : Java.Lang.Object
    {
        internal StatusBarNotification(int id, Android.App.Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; }

        public Android.App.Notification Notification { get; }
    }
}
