// The phone stand-in (the device): it starts an app's launcher activity on a main thread with a
// looper, drives the activity's lifecycle, keeps the phone's state (Wi-Fi, dialogs, broadcast
// receivers, the DataWedge scanner app, the camera, push tokens) and takes the typed commands of
// DESIGN ("The device's text screen"), printing the screen once the app is idle after each one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing;
using ZXing.Common;
using Activity = Android.App.Activity;
using Application = Android.App.Application;

namespace AndroidDevice
{
    /// <summary>How the phone describes itself.</summary>
    public sealed class PhoneOptions
    {
        /// <summary>A Zebra handheld (with DataWedge) rather than a phone with a camera only.</summary>
        public bool Zebra { get; set; }
    }

    public sealed partial class Phone : IDisposable
    {
        private static readonly TimeSpan IdleLimit = TimeSpan.FromSeconds(60);

        private readonly Assembly app;
        private readonly Thread mainThread;
        private readonly List<Dialog> dialogs = new List<Dialog>();
        private readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();
        private readonly List<string> notices = new List<string>();
        private readonly string instanceId = Guid.NewGuid().ToString("N").Substring(0, 11);
        private readonly DataWedge dataWedge;
        private readonly Android.Net.Wifi.WifiManager wifi = new Android.Net.Wifi.WifiManager();
        private Looper looper;
        private Handler handler;
        private Activity activity;
        private bool foreground;
        private Exception crash;

        private Phone(Assembly app, PhoneOptions options)
        {
            this.app = app;
            Build.Manufacturer = options.Zebra ? "Zebra Technologies" : "Google";
            dataWedge = options.Zebra ? new DataWedge() : null;
            PackageName = ManifestPackage(app) ?? app.GetName().Name.ToLowerInvariant();
            InstalledPackages = options.Zebra ? new[] { PackageName, "com.symbol.datawedge", "com.motorolasolutions.emdk.datawedge" } : new[] { PackageName };
            var ready = new ManualResetEventSlim();
            mainThread = new Thread(() => Main(ready)) { Name = "main", IsBackground = true };
            mainThread.Start();
            ready.Wait();
        }

        /// <summary>The running phone; the Android stand-in's services reach it here.</summary>
        internal static Phone Current { get; private set; }

        internal string PackageName { get; }

        /// <summary>The packages installed on the phone: the app, and DataWedge on a Zebra device.</summary>
        internal IReadOnlyList<string> InstalledPackages { get; }

        internal bool WifiOn { get; private set; } = true;

        /// <summary>The screen as printed after the last command.</summary>
        public string Screen { get; private set; }

        /// <summary>The exception that stopped the app, if it stopped.</summary>
        public Exception Crash => crash;

        /// <summary>
        /// Starts the app's launcher activity (the [Activity(MainLauncher = true)] class in app) and
        /// waits until its first screen is idle.
        /// </summary>
        public static Phone Start(Assembly app, PhoneOptions options = null)
        {
            Current?.Dispose();
            HttpWatch.Start();
            Java.Interop.TypeManager.RegisterAppPackages();
            var phone = Current = new Phone(app, options ?? new PhoneOptions());
            phone.OnMain(phone.Launch);
            phone.Screen = phone.Render(new StringBuilder());
            return phone;
        }

        /// <summary>The device's command line: options (--zebra), then commands from input until quit.</summary>
        public static int Run(Assembly app, string[] args, TextReader input, TextWriter output, bool echo)
        {
            var phone = Start(app, new PhoneOptions { Zebra = args.Contains("--zebra") });
            output.WriteLine(phone.Screen);
            while (phone.Crash == null)
            {
                if (!echo)
                    output.Write("> ");
                var line = input.ReadLine();
                if (line == null)
                    break;
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (echo)
                    output.WriteLine("> " + line);
                if (line == "quit")
                    break;
                output.WriteLine(phone.Send(line));
            }
            var crashed = phone.Crash != null;
            phone.Dispose();
            return crashed ? 1 : 0;
        }

        /// <summary>Runs one command, waits until the app is idle and returns the screen.</summary>
        public string Send(string command)
        {
            var said = new StringBuilder();
            if (crash == null)
            {
                var words = command.Trim().Split(new[] { ' ' }, 2);
                var verb = words[0].ToLowerInvariant();
                var rest = words.Length > 1 ? words[1].Trim() : "";
                if (verb == "camera")
                    Camera(rest, said);
                else
                    OnMain(() => Do(verb, rest, said));
            }
            Screen = Render(said);
            return Screen;
        }

        public void Dispose()
        {
            if (looper != null && crash == null)
            {
                Post(() =>
                {
                    (activity as FormsAppCompatActivity)?.Destroy();
                    looper.Quit();
                });
            }
            else
            {
                looper?.Quit();
            }
            mainThread.Join(TimeSpan.FromSeconds(10));
            if (Current == this)
                Current = null;
        }

        #region the phone's services

        /// <summary>The package name in the app's AndroidManifest.xml, carried in the app's assembly.</summary>
        private static string ManifestPackage(Assembly app)
        {
            var name = app.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("AndroidManifest.xml", StringComparison.OrdinalIgnoreCase));
            if (name == null)
                return null;
            using (var stream = app.GetManifestResourceStream(name))
                return System.Xml.Linq.XDocument.Load(stream).Root?.Attribute("package")?.Value;
        }

        internal Java.Lang.Object GetSystemService(string name)
        {
            return name == Context.WifiService ? wifi : GetOtherService(name);
        }

        internal string PushToken(string sender, string scope)
        {
            using (var sha = SHA256.Create())
            {
                // The token is computed here from this phone's random instance id, the sender and
                // the scope, so the same phone gives the same token for the same pair, while on a
                // real device the token is issued by Firebase's servers.
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(instanceId + "|" + sender + "|" + scope));
                return instanceId + ":APA91b" + Convert.ToBase64String(hash).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }
        }

        internal void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
                receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
        }

        /// <summary>
        /// Removes every registration of the receiver and reports false when there was none;
        /// Android's unregisterReceiver throws IllegalArgumentException for a receiver that is not
        /// registered.
        /// </summary>
        internal bool UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
                return receivers.RemoveAll(r => r.Key == receiver) > 0;
        }

        /// <summary>Intents for DataWedge go to it; others reach each receiver registered for their action, on the main thread.</summary>
        internal void SendBroadcast(Intent intent)
        {
            if (intent.Action == DataWedge.ApiAction)
            {
                dataWedge?.Handle(intent);
                return;
            }
            List<BroadcastReceiver> targets;
            lock (receivers)
                targets = receivers.Where(r => r.Value.HasAction(intent.Action)).Select(r => r.Key).ToList();
            foreach (var receiver in targets)
                Post(() => receiver.OnReceive(Application.Context, intent));
        }

        internal void ShowDialog(Dialog dialog)
        {
            lock (dialogs)
            {
                dialogs.Remove(dialog);
                dialogs.Add(dialog);
            }
        }

        internal void DismissDialog(Dialog dialog)
        {
            lock (dialogs)
                dialogs.Remove(dialog);
        }

        /// <summary>A line the screen shows once, such as a page the phone opened for the app.</summary>
        internal void Notice(string text)
        {
            lock (notices)
                notices.Add(text);
        }

        /// <summary>The app's task goes behind the home screen: its activity pauses and stops.</summary>
        internal void MoveToBackground()
        {
            if (!foreground)
                return;
            foreground = false;
            Post(() =>
            {
                activity.PerformPause();
                activity.PerformStop();
            });
        }

        #endregion

        #region main thread

        private void Main(ManualResetEventSlim ready)
        {
            Looper.PrepareMainLooper();
            looper = Looper.MainLooper;
            handler = new Handler(looper);
            SynchronizationContext.SetSynchronizationContext(new SyncContext());
            ready.Set();
            try
            {
                Looper.Loop();
            }
            catch (Exception e)
            {
                // An exception that escapes the main loop is kept in crash, and the phone goes on
                // printing it as the screen; on Android, an uncaught exception on the main thread
                // ends the app's process.
                crash = e;
            }
        }

        private void Post(Action action)
        {
            handler.Post(action);
        }

        /// <summary>Runs action on the main thread and waits for it, then for the app to be idle.</summary>
        private void OnMain(Action action)
        {
            OnMainResult(() =>
            {
                action();
                return 0;
            });
            WaitIdle();
        }

        /// <summary>
        /// Idle: no main-thread work due, no animation running, no HTTP request waiting for its
        /// answer, and it stays so for a few checks in a row.
        /// </summary>
        private void WaitIdle()
        {
            var limit = DateTime.UtcNow + IdleLimit;
            var quiet = 0;
            long generation = -1;
            while (quiet < 4 && crash == null && DateTime.UtcNow < limit)
            {
                Thread.Sleep(10);
                var now = looper.Generation;
                if (looper.IsIdle && HttpWatch.InFlight == 0 && !AndroidTicker.Running && now == generation)
                    quiet++;
                else
                    quiet = 0;
                generation = now;
            }
        }

        private T OnMainResult<T>(Func<T> read)
        {
            T result = default(T);
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = read();
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                while (!done.Wait(50))
                {
                    if (crash != null || !mainThread.IsAlive)
                        break;
                }
            }
            return result;
        }

        private void Launch()
        {
            var launcher = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("The app has no [Activity(MainLauncher = true)] activity.");
            // A plain Application is always made here, so an Application subclass that the app
            // declares is never created or started, while Android creates it before the first
            // activity.
            Application.Context = new Application();
            activity = (Activity)Activator.CreateInstance(launcher);
            activity.Intent = new Intent(Intent.ActionMain);
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            foreground = true;
        }

        #endregion

        #region commands

        private Xamarin.Forms.Platform.Android.AppCompat.Platform Platform => (activity as FormsAppCompatActivity)?.Platform;

        private Dialog TopDialog
        {
            get
            {
                lock (dialogs)
                    return dialogs.LastOrDefault();
            }
        }

        private void Do(string verb, string rest, StringBuilder said)
        {
            switch (verb)
            {
                case "home":
                    MoveToBackground();
                    return;
                case "open":
                    Open(null);
                    return;
                case "notify":
                    var intent = new Intent(Intent.ActionMain);
                    intent.PutExtra("message", rest);
                    Open(intent);
                    return;
                case "wifi":
                    if (rest != "on" && rest != "off")
                        said.AppendLine("! wifi on or wifi off");
                    else
                        WifiOn = rest == "on";
                    return;
                case "scan":
                    Scan(rest, said);
                    return;
            }
            if (!foreground)
            {
                said.AppendLine("! The app is in the background: open it first.");
                return;
            }
            var dialog = TopDialog;
            if (verb == "answer")
            {
                if (dialog == null || !dialog.Answer(rest))
                    said.AppendLine(dialog == null ? "! There is nothing to answer." : "! The dialog has no button " + rest + ".");
                return;
            }
            if (verb == "back")
            {
                var drawer = global::AndroidDevice.Screen.Read(Platform?.TopPage).Flyout;
                if (dialog != null)
                    dialog.Cancel();
                else if (drawer != null && drawer.IsPresented)
                    ((IElementController)drawer).SetValueFromRenderer(FlyoutPage.IsPresentedProperty, false);
                else
                    activity.OnBackPressed();
                return;
            }
            if (dialog != null)
            {
                said.AppendLine("! A dialog is open: answer it first.");
                return;
            }
            var screen = global::AndroidDevice.Screen.Read(Platform?.TopPage);
            switch (verb)
            {
                case "tap":
                    Tap(screen, rest, said);
                    break;
                case "type":
                    var typed = rest.Split(new[] { ' ' }, 2);
                    var entry = Pick(screen.Entries, typed[0], "entry", said);
                    if (entry != null)
                        Type(entry, typed.Length > 1 ? typed[1] : "");
                    break;
                case "enter":
                    var completed = Pick(screen.Entries, rest, "entry", said);
                    if (completed is Entry returnKey)
                        ((IEntryController)returnKey).SendCompleted();
                    else if (completed != null)
                        Focus(completed, false);
                    break;
                case "pick":
                    var choice = rest.Split(' ');
                    var picker = Pick(screen.Pickers, choice[0], "picker", said);
                    if (picker != null)
                        Choose(picker, choice.Length > 1 ? choice[1] : "", said);
                    break;
                case "toggle":
                    var toggle = Pick(screen.Switches, rest, "switch", said);
                    if (toggle is Switch onOff)
                        ((IElementController)onOff).SetValueFromRenderer(Switch.IsToggledProperty, !onOff.IsToggled);
                    else if (toggle is CheckBox check)
                        ((IElementController)check).SetValueFromRenderer(CheckBox.IsCheckedProperty, !check.IsChecked);
                    break;
                case "row":
                    Pick(screen.Rows, rest, "row", said)?.Tap();
                    break;
                case "swipe":
                    var swipe = rest.Split(new[] { ' ' }, 2);
                    var row = Pick(screen.Rows, swipe[0], "row", said);
                    var action = row?.Cell.ContextActions.FirstOrDefault(a => string.Equals(a.Text, swipe.Length > 1 ? swipe[1].Trim() : "", StringComparison.OrdinalIgnoreCase));
                    if (action != null)
                        ((IMenuItemController)action).Activate();
                    else if (row != null)
                        said.AppendLine("! Row " + swipe[0] + " has no action " + (swipe.Length > 1 ? swipe[1] : "") + ".");
                    break;
                case "pull":
                    var list = screen.Lists.FirstOrDefault(l => l.IsPullToRefreshEnabled && l.RefreshAllowed);
                    if (list == null)
                    {
                        said.AppendLine("! Nothing on the screen refreshes by pulling.");
                        break;
                    }
                    ((IElementController)list).SetValueFromRenderer(ListView.IsRefreshingProperty, true);
                    ((IListViewController)list).SendRefreshing();
                    break;
                case "menu":
                    if (screen.Flyout == null || !screen.Flyout.IsGestureEnabled)
                        said.AppendLine("! This screen has no menu.");
                    else
                        ((IElementController)screen.Flyout).SetValueFromRenderer(FlyoutPage.IsPresentedProperty, true);
                    break;
                default:
                    said.AppendLine("! Unknown command " + verb + ". Commands: tap, type, enter, pick, toggle, row, swipe, pull, menu, back, answer, home, open, notify, scan, camera, wifi, quit.");
                    break;
            }
        }

        /// <summary>The launcher brings the app back; a notification's intent reaches the activity first.</summary>
        private void Open(Intent intent)
        {
            if (foreground)
            {
                if (intent != null)
                {
                    activity.PerformPause();
                    activity.PerformNewIntent(intent);
                    activity.PerformResume();
                }
                return;
            }
            if (intent != null)
                activity.PerformNewIntent(intent);
            foreground = true;
            activity.PerformRestart();
            activity.PerformStart();
            activity.PerformResume();
        }

        private static T Pick<T>(List<T> items, string number, string kind, StringBuilder said)
            where T : class
        {
            if (int.TryParse(number, out var n) && n >= 1 && n <= items.Count)
                return items[n - 1];
            said.AppendLine("! There is no " + kind + " " + number + " on the screen.");
            return null;
        }

        private static void Tap(Screen screen, string name, StringBuilder said)
        {
            var target = screen.Taps.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? screen.Taps.FirstOrDefault(t => t.Name.StartsWith(name, StringComparison.OrdinalIgnoreCase))
                ?? screen.Taps.FirstOrDefault(t => t.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
            if (target == null)
                said.AppendLine("! Nothing called " + name + " can be tapped on the screen.");
            else if (!target.Enabled)
                said.AppendLine("! " + target.Name + " is disabled.");
            else
                target.Activate();
        }

        private static void Focus(VisualElement element, bool focused)
        {
            ((IVisualElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);
        }

        private static void Type(InputView entry, string text)
        {
            if (entry.MaxLength >= 0 && text.Length > entry.MaxLength)
                text = text.Substring(0, entry.MaxLength);
            // The entry's whole text is replaced in one change from the renderer, where typing on
            // a device inserts at the cursor and changes the text one key at a time.
            Focus(entry, true);
            ((IElementController)entry).SetValueFromRenderer(InputView.TextProperty, text);
        }

        /// <summary>Opens the picker's list, chooses the item and closes the list.</summary>
        private static void Choose(Picker picker, string index, StringBuilder said)
        {
            if (!picker.IsEnabled)
            {
                said.AppendLine("! The picker is disabled.");
                return;
            }
            if (!int.TryParse(index, out var i) || i < 0 || i >= picker.Items.Count)
            {
                said.AppendLine("! The picker has no item " + index + ".");
                return;
            }
            Focus(picker, true);
            ((IElementController)picker).SetValueFromRenderer(Picker.SelectedIndexProperty, i);
            Focus(picker, false);
        }

        /// <summary>The trigger of the Zebra scanner: DataWedge decodes the barcode and sends it on.</summary>
        private void Scan(string data, StringBuilder said)
        {
            if (dataWedge == null)
            {
                said.AppendLine("! This phone has no barcode scanner (start the device with --zebra).");
                return;
            }
            var result = dataWedge.Decode(data, foreground ? PackageName : null);
            if (result != null)
                SendBroadcast(result);
        }

        /// <summary>A barcode held to the camera: the frame goes to the open scanners, which decode it.</summary>
        private void Camera(string data, StringBuilder said)
        {
            if (data.Length == 0)
            {
                said.AppendLine("! camera <data>");
                return;
            }
            var writer = new BarcodeWriterPixelData
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Width = 400, Height = 120, Margin = 10 },
            };
            var pixels = writer.Write(data);
            var frame = new RGBLuminanceSource(pixels.Pixels, pixels.Width, pixels.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
            Task.Run(() => ZXing.Mobile.Camera.Capture(frame)).Wait();
            WaitIdle();
        }

        #endregion

        /// <summary>The screen after a command, which has already waited until the app is idle.</summary>
        private string Render(StringBuilder said)
        {
            var text = new StringBuilder(said.ToString());
            if (crash != null)
            {
                text.AppendLine("*** The app has stopped: " + crash.GetType().Name + ": " + crash.Message);
                text.AppendLine(crash.StackTrace);
                return text.ToString();
            }
            lock (notices)
            {
                foreach (var notice in notices)
                    text.AppendLine("(" + notice + ")");
                notices.Clear();
            }
            var status = new List<string>();
            if (!WifiOn)
                status.Add("[Wi-Fi off]");
            if (dataWedge != null && dataWedge.BeamOn)
                status.Add("[scanner on]");
            if (status.Count > 0)
                text.AppendLine(string.Join("  ", status));
            if (!foreground)
            {
                text.AppendLine("== home screen ==");
                text.AppendLine("(the app is in the background: open)");
                return text.ToString();
            }
            text.Append(OnMainResult(() => global::AndroidDevice.Screen.Read(Platform?.TopPage).Text));
            List<Dialog> open;
            lock (dialogs)
                open = dialogs.ToList();
            foreach (var dialog in open)
            {
                text.AppendLine("+------------------------------");
                text.AppendLine(dialog.Text.StartsWith("|") ? dialog.Text : "| " + dialog.Text);
                text.AppendLine("+------------------------------");
            }
            return text.ToString();
        }
    }
}
