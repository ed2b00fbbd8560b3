// Part of the phone stand-in (the device): the system services and apps the framework reaches
// beyond the launcher activity: the resources and package manager, activities started by the app
// (a stack above the launcher; a finished one hands its result back), the dialer, the speech
// recognizer listening to the microphone, the fingerprint sensor, the key store, the notification
// shade, the radio and the window manager with the popup windows on the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Speech;
using Android.Support.V4.Hardware.Fingerprint;
using Android.Support.V4.OS;
using Android.Util;
using Android.Views;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BrileBex.Tests")]

namespace AndroidDevice
{
    public sealed partial class Phone
    {
        private readonly List<Started> startedActivities = new List<Started>();
        private readonly List<Java.Lang.Object> windows = new List<Java.Lang.Object>();
        private readonly Queue<string> microphone = new Queue<string>();
        private Resources resources;
        private PackageManager packageManager;
        private KeyguardManager keyguard;
        private NotificationManager notifications;
        private Android.Telephony.TelephonyManager telephony;
        private WindowManager windowManager;

        internal Resources Resources => resources ?? (resources = new Resources(new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3, ScaledDensity = 3 }));

        internal PackageManager PackageManager => packageManager ?? (packageManager = new PackageManager());

        /// <summary>The hardware the phone has: a camera and a microphone, a fingerprint sensor when present, a radio unless it is a Zebra.</summary>
        internal IReadOnlyList<string> Features
        {
            get
            {
                var features = new List<string> { PackageManager.FeatureCamera, PackageManager.FeatureMicrophone };
                if (Fingerprint.HardwarePresent)
                    features.Add(PackageManager.FeatureFingerprint);
                if (dataWedge == null)
                    features.Add(PackageManager.FeatureTelephony);
                return features;
            }
        }

        internal FingerprintSensor Fingerprint { get; } = new FingerprintSensor();

        /// <summary>The key store's keys by alias.</summary>
        internal Dictionary<string, Java.Security.IKey> Keys { get; } = new Dictionary<string, Java.Security.IKey>();

        internal KeyguardManager Keyguard => keyguard ?? (keyguard = new KeyguardManager());

        /// <summary>The number the dialer is calling, or null.</summary>
        internal string CallingNumber { get; private set; }

        /// <summary>The popup windows and menus on the screen, the topmost last.</summary>
        internal IReadOnlyList<Java.Lang.Object> Windows
        {
            get
            {
                lock (windows)
                    return windows.ToList();
            }
        }

        /// <summary>The activity the app started last that is still open, or the launcher activity.</summary>
        internal Activity TopActivity
        {
            get
            {
                lock (startedActivities)
                    return startedActivities.LastOrDefault()?.Activity ?? activity;
            }
        }

        /// <summary>Runs the action on the main thread and waits for it, then for the app to be idle.</summary>
        internal void RunOnMain(Action action)
        {
            OnMain(action);
        }

        /// <summary>What the user says next; the speech recognizer hears it.</summary>
        internal void Say(string words)
        {
            lock (microphone)
                microphone.Enqueue(words);
        }

        internal Java.Lang.Object GetOtherService(string name)
        {
            switch (name)
            {
                case Context.KeyguardService:
                    return Keyguard;
                case Context.NotificationService:
                    return notifications ?? (notifications = new NotificationManager());
                case Context.TelephonyService:
                    return telephony ?? (telephony = new Android.Telephony.TelephonyManager(dataWedge == null ? Android.Telephony.PhoneType.Gsm : Android.Telephony.PhoneType.None));
                case Context.WindowService:
                    return windowManager ?? (windowManager = new WindowManager());
                default:
                    return null;
            }
        }

        internal void ShowWindow(Java.Lang.Object window)
        {
            lock (windows)
            {
                windows.Remove(window);
                windows.Add(window);
            }
        }

        internal void HideWindow(Java.Lang.Object window)
        {
            lock (windows)
                windows.Remove(window);
        }

        /// <summary>The name of the activity that takes the intent, or null when none does.</summary>
        internal string ActivityFor(Intent intent)
        {
            if (intent.Component != null)
                return intent.Component.FullName;
            if (intent.Action == Intent.ActionCall && intent.Data?.Scheme == "tel")
                return "com.android.server.telecom/.components.UserCallActivity";
            if (intent.Action == RecognizerIntent.ActionRecognizeSpeech)
                return "com.google.android.googlequicksearchbox/.VoiceSearchActivity";
            return null;
        }

        /// <summary>
        /// An app activity opens over its caller on the main thread. The dialer calls the number; the
        /// recognizer answers a request for a result with what the microphone heard (Ok and the words),
        /// or Canceled when nobody spoke.
        /// </summary>
        internal void StartActivity(Context caller, Intent intent, int requestCode)
        {
            var from = caller as Activity;
            if (ActivityFor(intent) == null)
                throw new ActivityNotFoundException("No Activity found to handle Intent { act=" + intent.Action + " }");
            if (intent.Component != null)
            {
                Post(() =>
                {
                    var opened = (Activity)Activator.CreateInstance(intent.Component);
                    opened.Intent = intent;
                    lock (startedActivities)
                        startedActivities.Add(new Started(opened, from, requestCode));
                    from?.PerformPause();
                    opened.PerformCreate(null);
                    if (!opened.IsFinishing)
                    {
                        opened.PerformStart();
                        opened.PerformResume();
                    }
                });
            }
            else if (intent.Action == Intent.ActionCall)
            {
                CallingNumber = intent.Data.SchemeSpecificPart;
                Notice("calling " + CallingNumber);
            }
            else
            {
                Post(() =>
                {
                    string heard;
                    lock (microphone)
                        heard = microphone.Count > 0 ? microphone.Dequeue() : null;
                    var data = new Intent();
                    if (heard != null)
                        data.PutStringArrayListExtra(RecognizerIntent.ExtraResults, new List<string> { heard });
                    if (requestCode >= 0)
                        from?.PerformActivityResult(requestCode, heard != null ? Result.Ok : Result.Canceled, data);
                });
            }
        }

        /// <summary>
        /// Closes an activity the app started and returns to its caller, which gets the result when it
        /// asked for one; false for the launcher activity.
        /// </summary>
        internal bool FinishStartedActivity(Activity finishing)
        {
            Started entry;
            lock (startedActivities)
            {
                entry = startedActivities.FirstOrDefault(s => s.Activity == finishing);
                if (entry == null)
                    return false;
                startedActivities.Remove(entry);
            }
            finishing.PerformPause();
            finishing.PerformStop();
            if (entry.Caller != null)
            {
                Post(() =>
                {
                    if (entry.RequestCode >= 0)
                        entry.Caller.PerformActivityResult(entry.RequestCode, finishing.ResultCode, finishing.ResultData);
                    entry.Caller.PerformResume();
                });
            }
            return true;
        }

        private sealed class Started
        {
            internal Started(Activity activity, Activity caller, int requestCode)
            {
                Activity = activity;
                Caller = caller;
                RequestCode = requestCode;
            }

            internal Activity Activity { get; }

            internal Activity Caller { get; }

            internal int RequestCode { get; }
        }

        /// <summary>The window manager: the screen's display, held upright.</summary>
        private sealed class WindowManager : Java.Lang.Object, IWindowManager
        {
            public Display DefaultDisplay { get; } = new Display();
        }

        /// <summary>
        /// The fingerprint sensor. While an app listens, a touch by an enrolled finger succeeds, another
        /// finger fails (the fifth failure in a row locks the sensor out), an empty touch asks for help,
        /// and cancelling ends the scan with an error; answers come on the main thread.
        /// </summary>
        internal sealed class FingerprintSensor
        {
            internal const int ErrorCanceled = 5;
            internal const int ErrorLockout = 7;
            internal const int AcquiredPartial = 1;

            private Scan listening;
            private int failures;

            internal bool HardwarePresent { get; set; } = true;

            internal List<string> Enrolled { get; } = new List<string> { "right thumb" };

            internal void Listen(FingerprintManagerCompat.CryptoObject crypto, CancellationSignal cancel, FingerprintManagerCompat.AuthenticationCallback callback)
            {
                var scan = new Scan(crypto, callback);
                listening = scan;
                if (cancel != null)
                {
                    cancel.Canceled += () =>
                    {
                        if (listening == scan)
                        {
                            listening = null;
                            Answer(() => callback.OnAuthenticationError(ErrorCanceled, new Java.Lang.String("Fingerprint operation canceled.")));
                        }
                    };
                }
            }

            /// <summary>A finger on the sensor: an enrolled one's name, another name, or "" for a smudge.</summary>
            internal void Touch(string finger)
            {
                var scan = listening;
                if (scan == null)
                    return;
                if (string.IsNullOrEmpty(finger))
                {
                    Answer(() => scan.Callback.OnAuthenticationHelp(AcquiredPartial, new Java.Lang.String("Partial fingerprint detected. Please try again.")));
                }
                else if (Enrolled.Contains(finger))
                {
                    listening = null;
                    failures = 0;
                    Answer(() => scan.Callback.OnAuthenticationSucceeded(new FingerprintManagerCompat.AuthenticationResult(scan.Crypto)));
                }
                else if (++failures >= 5)
                {
                    listening = null;
                    Answer(() => scan.Callback.OnAuthenticationError(ErrorLockout, new Java.Lang.String("Too many attempts. Try again later.")));
                }
                else
                {
                    Answer(() => scan.Callback.OnAuthenticationFailed());
                }
            }

            private static void Answer(Action action)
            {
                new Handler(Looper.MainLooper).Post(action);
            }

            private sealed class Scan
            {
                internal Scan(FingerprintManagerCompat.CryptoObject crypto, FingerprintManagerCompat.AuthenticationCallback callback)
                {
                    Crypto = crypto;
                    Callback = callback;
                }

                internal FingerprintManagerCompat.CryptoObject Crypto { get; }

                internal FingerprintManagerCompat.AuthenticationCallback Callback { get; }
            }
        }
    }
}
