// Stand-in for Mono.Android's Android.Content and Android.Content.PM: contexts, intents and broadcast
// receivers. Broadcasts and system services are the phone's (AndroidDevice.Phone).
using System;
using System.Collections.Generic;
using Android.OS;
using AndroidDevice;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string WifiService = "wifi";

        public virtual string PackageName => Phone.Current.PackageName;

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return Phone.Current.GetSystemService(name);
        }

        public virtual void SendBroadcast(Intent intent)
        {
            Phone.Current.SendBroadcast(intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Phone.Current.RegisterReceiver(receiver, filter);
            // This stub always returns null. On Android the call returns the current sticky intent
            // that matches the filter, or null when there is none.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            if (!Phone.Current.UnregisterReceiver(receiver))
                throw new ArgumentException("Receiver not registered: " + receiver);
        }
    }

    public partial class ContextWrapper : Context
    {
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";

        private readonly Bundle extras = new Bundle();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; set; }

        /// <summary>
        /// This stub always returns a bundle, even when nothing was put. On Android Extras is null
        /// until an extra is added.
        /// </summary>
        public Bundle Extras => extras;

        public Intent PutExtra(string name, string value)
        {
            extras.PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, Bundle value)
        {
            extras.PutBundle(name, value);
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras.GetString(name);
        }

        public Bundle GetBundleExtra(string name)
        {
            return extras.GetBundle(name);
        }
    }

    public partial class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public void AddAction(string action)
        {
            actions.Add(action);
        }

        public bool HasAction(string action)
        {
            return actions.Contains(action);
        }
    }

    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
    }
}
