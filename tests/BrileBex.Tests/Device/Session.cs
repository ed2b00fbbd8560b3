using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using AndroidDevice;
using BrileBex.Droid;
using Microsoft.AspNetCore.Builder;
using Plugin.Settings;
using Xamarin.Forms;
using PhoneApp = BrileBex.App;

namespace BrileBex.Tests.OnDevice
{
    /// <summary>
    /// The program as the start command runs it, inside the test: the Mobile WebAPI stand-in on a
    /// loopback port (seeded from its data file, changed as a test asks, on a clock the test moves)
    /// and the app's Android head on the device stand-in, with a settings file of its own.
    /// </summary>
    internal sealed class Session : IDisposable
    {
        private readonly string settingsFile = Temp("settings");
        private readonly string dataFile = Temp("data");
        private readonly WebApplication server;

        public Session(bool zebra = false, Action<JsonNode> data = null)
        {
            Seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "MobileWebApiData.json")));
            data?.Invoke(Seed);
            File.WriteAllText(dataFile, Seed.ToJsonString());
            server = MobileWebApi.Server.Build(new[] { "--urls", "http://127.0.0.1:0", "--data", dataFile }, Clock);
            server.StartAsync().GetAwaiter().GetResult();
            Url = server.Urls.First() + "/";

            CrossSettings.FilePath = settingsFile;
            ResetApp();
            // Other tests register fakes for the app's dependencies; the head's own implementations
            // are put back, as the head's [assembly: Dependency] attributes declare them.
            foreach (var dependency in typeof(MainActivity).Assembly.GetCustomAttributes<DependencyAttribute>())
            {
                var implementor = (Type)typeof(DependencyAttribute).GetProperty("Implementor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dependency);
                foreach (var contract in implementor.GetInterfaces())
                {
                    typeof(DependencyService).GetMethods().Single(m => m.Name == "Register" && m.GetGenericArguments().Length == 2)
                        .MakeGenericMethod(contract, implementor).Invoke(null, null);
                }
            }
            Phone = Phone.Start(typeof(MainActivity).Assembly, new PhoneOptions { Zebra = zebra });
        }

        public ManualClock Clock { get; } = new ManualClock();

        /// <summary>The server's data as it started.</summary>
        public JsonNode Seed { get; }

        public Phone Phone { get; }

        /// <summary>The server's URL as the user types it into Connection Settings.</summary>
        public string Url { get; }

        public string Send(string command) => Phone.Send(command);

        /// <summary>Saves the server's URL in Connection Settings, then signs in on the login page.</summary>
        public string SignIn(string user, string password)
        {
            Send("type 1 " + Url);
            Send("tap Save URL");
            Send("type 1 " + user);
            Send("type 2 " + password);
            return Send("tap Login");
        }

        public void Dispose()
        {
            Phone.Dispose();
            server.DisposeAsync().AsTask().GetAwaiter().GetResult();
            ResetApp();
            File.Delete(settingsFile);
            File.Delete(dataFile);
        }

        /// <summary>App keeps the session in statics; each test starts as a fresh install would.</summary>
        private static void ResetApp()
        {
            PhoneApp.AccountModel = null;
            PhoneApp.AccountModelMultiUser = null;
            PhoneApp.masterPage = null;
            PhoneApp.home = null;
            PhoneApp.ShouldLogOut = false;
            PhoneApp.FromNotificationAndroid = null;
            PhoneApp.PushNotificationToken = null;
            PhoneApp.UseIdentityProviderLogin = false;
            typeof(PhoneApp).GetField("activityIndicator", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(PhoneApp).GetProperty("SystemVersion", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private static string Temp(string what)
        {
            return Path.Combine(Path.GetTempPath(), "brilebex-device-" + what + "-" + Guid.NewGuid().ToString("N") + ".json");
        }

        /// <summary>The server's clock: now, until a test moves it on.</summary>
        internal sealed class ManualClock : TimeProvider
        {
            private TimeSpan ahead;

            public override DateTimeOffset GetUtcNow() => DateTimeOffset.UtcNow + ahead;

            public void Advance(TimeSpan by) => ahead += by;
        }
    }
}
