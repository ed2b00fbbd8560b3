using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BrileBex.Common.Dependencies;
using BrileBex.Common.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrileBex.Tests.ViewModels
{
    /// <summary>
    /// The least of a phone the view models and pages need in a test: a main thread that runs work
    /// at once, Wi-Fi that is on unless a test turns it off, a busy indicator that shows nothing,
    /// alerts answered with their first button, and a data service that answers from the test's
    /// table and records every call.
    /// </summary>
    internal static class Phone
    {
        public static readonly FakeWifi Wifi = new FakeWifi();

        public static readonly List<string> Alerts = new List<string>();

        static Phone()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(Wifi, Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Add(alert.Title + ": " + alert.Message);
                alert.SetResult(true);
            });
        }

        public static FakeDataService Start()
        {
            Device.PlatformServices = new FakePlatform();
            DependencyService.RegisterSingleton<IWifiConnectivity>(Wifi);
            DependencyService.RegisterSingleton<IActivityIndicator>(new FakeIndicator());
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new FakeSystemResources());
            Wifi.Connected = true;
            Alerts.Clear();
            var service = DispatchProxy.Create<IDataService, FakeDataService>();
            // App keeps the data service it builds at start in a private field.
            typeof(BrileBex.App).GetField("dataService", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, service);
            BrileBex.App.AccountModelMultiUser = null;
            BrileBex.App.masterPage = null;
            BrileBex.App.home = null;
            return (FakeDataService)(object)service;
        }

        /// <summary>Puts the page on screen the way a renderer does, so its alerts are shown.</summary>
        public static T Show<T>(T page) where T : Page
        {
            typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, true);
            ((IPageController)page).SendAppearing();
            return page;
        }
    }

    internal sealed class FakeWifi : IWifiConnectivity
    {
        public bool Connected = true;

        public bool IsWifiConnected() => Connected;
    }

    internal sealed class FakeIndicator : IActivityIndicator
    {
        public void Show() { }

        public void Show(string message) { }

        public void Dismiss() { }
    }

    internal sealed class FakeSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Answers a data service call with Answers[method name](arguments).</summary>
    public class FakeDataService : DispatchProxy
    {
        public readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();

        public readonly List<(string Method, object[] Args)> Calls = new List<(string Method, object[] Args)>();

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Add((targetMethod.Name, args));
            var answer = Answers[targetMethod.Name](args);
            var resultType = targetMethod.ReturnType.GetGenericArguments()[0];
            return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(resultType).Invoke(null, new[] { answer });
        }
    }

    internal sealed class FakePlatform : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public string RuntimePlatform { get; set; } = "Test";

        public void BeginInvokeOnMainThread(Action action) => action();

        public Assembly[] GetAssemblies() => new Assembly[0];

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        public void QuitApplication() { }

        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    }
}
