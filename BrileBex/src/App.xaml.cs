/*
 * Sets up the app's shared state, picks the first page at startup, and decides again each time the
 * app resumes. The constructor creates the data service and blocks while it fetches server options
 * through it. It then hands the result to CheckForSso, which sets the identity-provider flag and
 * shows a LoginPage. OnSleep records when the app went to the background, and OnResume compares
 * that time with the server timeout to log out, flag a logout, or restore the detail page. The
 * static members hold the session shared across screens, and ShouldLogoutMethod carries out the
 * ShouldLogOut flag that OnResume sets on Android.
 */
using BrileBex.Common.Dependencies;
using BrileBex.Common.Helpers;
using BrileBex.Common.Interfaces;
using BrileBex.Common.Models;
using BrileBex.Common.Services;
using BrileBex.Views;
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrileBex
{
    public partial class App : Application
    {
        #region private variables

        /// <summary>
        /// Filled on first read by the ActivityIndicator property and reused after that.
        /// </summary>
        private static IActivityIndicator activityIndicator;

        /// <summary>
        /// Set once in the constructor; every option lookup in this class reads it, so none can run
        /// before construction.
        /// </summary>
        private static IDataService dataService;

        /// <summary>
        /// OnResume fetches the options again only while this is null or empty.
        /// </summary>
        private static string SystemVersion { get; set; } //v1.5.2

        /// <summary>
        /// Set in OnSleep and read in OnResume; if the app resumes without a prior sleep it keeps
        /// DateTime.MinValue, so the minutes asleep come out very large.
        /// </summary>
        DateTime sleepTime;
        /// <summary>
        /// Minutes of allowed inactivity, taken from the MSTO option; it stays 0 if the fetch
        /// fails.
        /// </summary>
        double timeoutTime;

        /// <summary>
        /// OnResume compares FromNotificationAndroid with this exact text: a match opens Inbox, and
        /// any other non-empty text opens JobList.
        /// </summary>
        private static readonly string ANDROID_AD_HOC = "You have a new message!";

        private static int _messageCount = 0;

        #endregion private variables

        #region public variables

        public static IDataService DataService
        {
            get { return dataService; }
        }

        public static IActivityIndicator ActivityIndicator
        {
            get
            {
                if (activityIndicator == null)
                    activityIndicator = DependencyService.Get<IActivityIndicator>();
                return activityIndicator;
            }
        }

        /// <summary>
        /// Null means no user is logged in; the Android branches of OnSleep and OnResume check
        /// this.
        /// </summary>
        public static AccountModel AccountModel { get; set; }

        public static AccountModel AccountModelMultiUser { get; set; }

        public static MasterPage masterPage { get; set; }

        /// <summary>
        /// OnResume replaces this page's Detail; logout sets it back to null.
        /// </summary>
        public static MasterDetailPage home { get; set; }

        public static int messageCount
        {
            get { return _messageCount; }
            set { _messageCount = value; }
        }

        public static string PushNotificationToken { get; set; }

        public static bool UseIdentityProviderLogin { get; set; }

        /// <summary>
        /// Set by OnResume and then acted on and reset by ShouldLogoutMethod.
        /// </summary>
        public static bool ShouldLogOut { get; set; }

        public static string FromNotificationAndroid { get; set; }

        #endregion public variables

        #region constructor
        public App()
        {
            InitializeComponent();

            // Must exist before any GetSysOption call below.
            dataService = new DataService();

            if (Device.RuntimePlatform == Device.iOS)
            {
                // iOS registers for push first with an empty id; Android registers later with the
                // SERVERID option.
                DependencyService.Get<IPushNotificationRegister>().ExtractTokenAndRegister(string.Empty);
                try
                {
                    Settings.AuthenticateUrl = DependencyService.Get<IWebServiceURLManager>().GetSettingsURL();
                    Settings.MobileWebApiUrl = DependencyService.Get<IWebServiceURLManager>().GetSettingsURL();
                    Settings.RefreshTokenUrl = DependencyService.Get<IWebServiceURLManager>().GetSettingsURL();
                    // With no ShortServiceUrl there is no server to ask, so the login page opens
                    // with a marker string in place of a version.
                    if (String.IsNullOrEmpty(Settings.ShortServiceUrl))
                    {
                        MainPage = new LoginPage("iOSempty"); //v1.5.2
                    }
                    else
                    {
                        Task<string> timeout = null;
                        // Wait blocks until the call has started; reading Result then blocks until
                        // the server answers. A failed call surfaces there as an
                        // AggregateException and goes to the catch.
                        Task.Run(() => { timeout = dataService.GetSysOption("MSTO", false); }).Wait();

                        // Non-numeric text throws and goes to the catch; a null string converts to
                        // 0.
                        timeoutTime = Convert.ToDouble(timeout.Result);
                        Task<string> systemVersion = null;

                        Task.Run(() => { systemVersion = dataService.GetSysOption("ENVV", false); }).Wait();
                        SystemVersion = systemVersion.Result; //v1.5.2
                        CheckForSso(systemVersion.Result);
                    }
                }
                catch (Exception)
                {
                    // Any failure in the block, whether reading URLs or a server call, leaves the
                    // app on a login page marked invalid.
                    MainPage = new LoginPage("iOSinvalid"); //v1.5.2
                }
            }
            else if(Device.RuntimePlatform == Device.Android)
            {
                // With no API URL there is nothing to call, so the settings page is shown and
                // return skips every server request.
                if (Settings.MobileWebApiUrl == string.Empty)
                {
                    MainPage = new ConnectionSettings();
                    return;
                }

                try
                {
                    Task<string> timeout = null;
                    Task.Run(() => { timeout = dataService.GetSysOption("MSTO", false); }).Wait();

                    timeoutTime = Convert.ToDouble(timeout.Result);

                    Task<string> systemVersion = null;
                        
                    Task.Run(() => { systemVersion = dataService.GetSysOption("ENVV", false); }).Wait();

                    Task<string> androidSystemID = null;

                    // The server id is needed by push registration, so it is fetched before
                    // ExtractTokenAndRegister.
                    Task.Run(() => { androidSystemID = dataService.GetSysOption("SERVERID", false); }).Wait();

                    DependencyService.Get<IPushNotificationRegister>().ExtractTokenAndRegister(androidSystemID.Result);

                    CheckForSso(systemVersion.Result);
                }
                catch (Exception)
                {
                    // Any failure sends the user to the connection settings page to re-enter the
                    // server.
                    MainPage = new ConnectionSettings(); //v1.5.2
                }
            }
        }
        #endregion

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            sleepTime = DateTime.Now;

            // Only Android with a logged-in user clears the modal stack; on iOS the modal pages
            // stay for OnResume to inspect.
            if(Device.RuntimePlatform == Device.Android && AccountModel != null)
            {
                if (MainPage.Navigation.ModalStack.Count > 0) //v1.5.7-hi
                {
                    var modalHome = MainPage.Navigation.ModalStack[0] as MasterDetailPage;
                    var modalDetail = modalHome?.Detail; //v1.5.7-hi

                    // Pops until no modal page remains, so the app resumes on MainPage itself.
                    while (MainPage.Navigation.ModalStack.Count > 0)
                    {
                        MainPage.Navigation.PopModalAsync();
                    }
                }
            }        
        }

        protected override void OnResume()
        {
            // Example: sleeping at 10:00 and resuming at 10:20 gives minutesAsleep 20.
            TimeSpan span = DateTime.Now - sleepTime;
            double minutesAsleep = span.TotalMinutes;
            
            // Options are fetched again only when a server is configured and the version was never
            // loaded, for example after the constructor's fetch failed.
            if(!string.IsNullOrEmpty(Settings.ShortServiceUrl))
            {
                try
                {
                    if(SystemVersion == "" || SystemVersion == null) //v1.5.2
                    {
                        Task<string> timeout = null;
                        Task.Run(() => { timeout = dataService.GetSysOption("MSTO", false); }).Wait();
                        timeoutTime = Convert.ToDouble(timeout.Result);

                        Task<string> systemVersion = null;
                        Task.Run(() => { systemVersion = dataService.GetSysOption("ENVV", false); }).Wait();
                        SystemVersion = systemVersion.Result;
                        // Copied to Settings, whose value the later LoginPage and CheckForSso
                        // calls in this method read.
                        Settings.SystemVersion = SystemVersion;
                    }
                }
                catch (Exception ex) //v1.5.2
                { //v1.5.2
                    // A failed fetch forces logout: iOS goes straight to the login page, while
                    // Android waits for ShouldLogoutMethod.
                    ShouldLogOut = true; //v1.5.2
                    if (Device.RuntimePlatform == Device.iOS) //v1.5.2
                    { //v1.5.2
                        Application.Current.MainPage = new LoginPage(Settings.SystemVersion); //v1.5.2
                    } //v1.5.2
                } //v1.5.2
            }

            // A timeout under 5 minutes, including the 0 left by a failed fetch, turns off
            // auto-logout. Example: with timeoutTime 15, resuming after 20 minutes logs out and
            // resuming after 10 does not.
            if (timeoutTime >= 5 && minutesAsleep >= timeoutTime)
            {
                try
                {
                    // With no home page there is no session to end.
                    if (home != null)
                    {
                        if(Device.RuntimePlatform == Device.iOS)
                        {
                            // CheckForSso shows a fresh LoginPage before the server logout runs
                            // and the shared session fields are cleared.
                            CheckForSso(Settings.SystemVersion);
                            App.DataService.Logout(App.AccountModel);
                            App.AccountModel = null;
                            home = null;
                            masterPage = null;
                        }
                        else if(Device.RuntimePlatform == Device.Android)
                        {
                            ShouldLogOut = true;
                        }
                    }
                }
                catch (Exception ex) //v1.5.2
                { //v1.5.2
                    ShouldLogOut = true; //v1.5.2
                    if (Device.RuntimePlatform == Device.iOS) //v1.5.2
                    { //v1.5.2
                        Application.Current.MainPage = new LoginPage(Settings.SystemVersion); //v1.5.2
                    } //v1.5.2
                } //v1.5.2
            }
            else
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // On iOS a missing home page means no session, so the login page is rebuilt.
                    if (home == null)
                    {
                        try
                        {
                            CheckForSso(Settings.SystemVersion);
                        }
                        catch (Exception ex) //v1.5.2
                        {
                            //v1.5.2
                            Application.Current.MainPage = new LoginPage(Settings.SystemVersion); //v1.5.2
                        } //v1.5.2
                    }
                    else
                    {
                        // On iOS the session's MasterDetailPage sits first on the modal stack. If
                        // its detail currently shows JobList or Inbox, that page moves into home's
                        // Detail.
                        if (MainPage.Navigation.ModalStack.Count > 0)
                        {                            
                            var modalHome = MainPage.Navigation.ModalStack[0] as MasterDetailPage; //v1.5.7-hi
                            var modalDetail = modalHome.Detail as NavigationPage; //v1.5.7-hi

                            Type currentPageType = modalDetail.CurrentPage.GetType();
                            if((currentPageType == typeof(JobList)) || (currentPageType == typeof(Inbox)))
                            {
                                home.Detail = new NavigationPage(modalDetail.CurrentPage);
                            }
                        }
                    }
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    if (AccountModel != null)
                    {
                        // A pending notification chooses the detail page and is then cleared, so
                        // it is used only once.
                        if (!string.IsNullOrEmpty(FromNotificationAndroid))
                        {
                            if (FromNotificationAndroid == ANDROID_AD_HOC)
                            {
                                home.Detail = new NavigationPage(new Inbox());
                                FromNotificationAndroid = null;
                            }
                            else
                            {
                                home.Detail = new NavigationPage(new JobList());
                                FromNotificationAndroid = null;
                            }
                        }

                        // Makes the home page MainPage again, since OnSleep popped the modal
                        // pages.
                        if(home != null)
                            MainPage = home;
                    }
                }
            }
        }

        public static async void DisplayWifiError()
        {
            // The alert appears only when a home page exists, on its current Detail.
            if(home != null)
            {
                await home.Detail.DisplayAlert("Error", "No Wi-Fi connection. Please ensure connected to Wi-Fi and try again", "OK");
            }
        }

        public static void ShouldLogoutMethod()
        {
            // Acts only on Android with the flag set; iOS logs out directly in OnResume.
            if(ShouldLogOut && Device.RuntimePlatform == Device.Android)
            {
                ActivityIndicator.Show("Logging Out");
                AccountModel = null;
                masterPage = null;
                home = null;
                // Clearing the flag makes later calls do nothing until OnResume sets it again.
                ShouldLogOut = false;
                Application.Current.MainPage = new LoginPage(Settings.SystemVersion); //v1.5.2
            }
        }

        /// <summary>
        /// Blocks on the UIDP option: only the exact value "Y" turns on identity-provider login,
        /// and anything else, including null, turns it off. It then always replaces MainPage with a
        /// LoginPage. Lookup exceptions reach the caller, and every call site here wraps the call
        /// in a try.
        /// </summary>
        public void CheckForSso(string systemVersion) //v1.5.2
        {
            Task<string> checkForShield = null;

            Task.Run(() => { checkForShield = dataService.GetSysOption("UIDP", false); }).Wait();

            if (checkForShield.Result == "Y")
            {
                UseIdentityProviderLogin = true;
            }
            else
            {
                UseIdentityProviderLogin = false;
            }
            MainPage = new LoginPage(systemVersion); //v1.5.2
        }
    }
}
