// Stand-in for Xamarin.Forms.Platform.Android's platform services: what Xamarin.Forms asks of the
// platform (main thread, timers, named sizes, native sizes, the animation ticker, device info and
// the system styles), done on the phone's main looper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal class AndroidPlatformServices : IPlatformServices
    {
        private readonly Handler handler = new Handler(Looper.MainLooper);

        public bool IsInvokeRequired => Thread.CurrentThread != Looper.MainLooper.Thread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// This is always Light here, whereas Forms on Android reads the night-mode bits of the
        /// configuration's UiMode and can report Dark.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            handler.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new AndroidTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var text = new StringBuilder();
                foreach (var b in hash)
                    text.Append(b.ToString("x2"));
                return text.ToString();
            }
        }

        /// <summary>Android's text sizes in device-independent units.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Header:
                    return 14;
                case NamedSize.Title:
                    return 24;
                default:
                    return typeof(InputView).IsAssignableFrom(targetElementType) || typeof(Picker).IsAssignableFrom(targetElementType) ? 18 : 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            // Every name gives Color.Default here, whereas Forms on Android maps its named
            // platform colors to the system's colors.
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStreamAsync();
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // This always throws, so Application.Properties cannot be saved or loaded, whereas
            // Forms on Android hands back an isolated-storage file for them.
            throw new NotSupportedException("The app keeps no Forms properties on this phone.");
        }

        public void OpenUriAction(Uri uri)
        {
            // No intent is started here, only a notice is posted on the phone, whereas Forms on
            // Android opens the URI with a view intent.
            AndroidDevice.Phone.Current.Notice("opened " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Action tick = null;
            tick = () =>
            {
                if (callback())
                    handler.PostDelayed(tick, (long)interval.TotalMilliseconds);
            };
            handler.PostDelayed(tick, (long)interval.TotalMilliseconds);
        }

        public void QuitApplication()
        {
            AndroidDevice.Phone.Current.MoveToBackground();
        }

        /// <summary>A text view's size: about 8 units a character on one 20-unit line; other views 40 by 40.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // This estimates the size from the text length and nothing is measured, whereas Forms
            // on Android measures the native view through its renderer. For example, "Save" within
            // a 300-wide constraint gives 4 * 8 + 16 = 48 by 20.
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
            var size = text != null ? new Size(Math.Min(widthConstraint, text.Length * 8 + 16), 20) : new Size(40, 40);
            return new SizeRequest(size);
        }
    }

    /// <summary>The animation clock: a frame every 16 ms on the main looper while an animation runs.</summary>
    internal class AndroidTicker : Ticker
    {
        private readonly Handler handler = new Handler(Looper.MainLooper);
        private bool enabled;

        /// <summary>True while an animation is running.</summary>
        internal static bool Running { get; private set; }

        protected override void EnableTimer()
        {
            // Frames come from a 16 ms handler delay here, whereas Forms on Android drives its
            // ticker with a repeating ValueAnimator.
            enabled = Running = true;
            handler.PostDelayed(Frame, 16);
        }

        protected override void DisableTimer()
        {
            enabled = Running = false;
            handler.RemoveCallbacks(Frame);
        }

        private void Frame()
        {
            if (!enabled)
                return;
            SendSignals();
            if (enabled)
                handler.PostDelayed(Frame, 16);
        }
    }

    /// <summary>The phone's screen, by its display metrics, held upright.</summary>
    internal class AndroidDeviceInfo : DeviceInfo
    {
        private readonly global::Android.Util.DisplayMetrics metrics = AndroidDevice.Phone.Current.Resources.DisplayMetrics;

        public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);

        public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);

        public override double ScalingFactor => metrics.Density;
    }

    /// <summary>The system text styles (Device.Styles) with Android's sizes.</summary>
    internal class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // These styles carry only fixed font sizes, whereas Forms on Android builds them from
            // the theme's text appearances.
            var resources = new ResourceDictionary();
            var sizes = new Dictionary<string, double>
            {
                { Device.Styles.TitleStyleKey, 24 },
                { Device.Styles.SubtitleStyleKey, 16 },
                { Device.Styles.BodyStyleKey, 16 },
                { Device.Styles.CaptionStyleKey, 12 },
                { Device.Styles.ListItemTextStyleKey, 16 },
                { Device.Styles.ListItemDetailTextStyleKey, 14 },
            };
            foreach (var pair in sizes)
            {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = pair.Value });
                resources[pair.Key] = style;
            }
            return resources;
        }
    }
}
