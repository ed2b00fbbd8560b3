/*
 * Drives the login screen. The constructor configures the shared login control for one of two
 * modes: username and password, or an external identity provider via a browser flow. On iOS,
 * OnAppearing checks the configured web service address by fetching a system option, and its
 * success is recorded only as the app version label being visible. OnLogin later reads that
 * visibility as its connection check. Both login paths end in AuthenticateUser, which loads the
 * account and message counts and then opens Home. Settings.UserName holds the remembered user, and
 * the literal "Username" in it means that no name is remembered.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BrileBex.Common.Dependencies;
using BrileBex.Common.Exceptions;
using BrileBex.Common.Helpers;
using BrileBex.Common.Models;
using BrileBex.Common.Services;
using Cylavia.CC.EMF.Framework.CustomControls;
using BrileBex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Reused for every connection alert this page raises; each use resets its title, message
        /// and button text.
        /// </summary>
        private readonly AlertConfig alert = new AlertConfig();
        private LoginViewModel loginViewModel;
        /// <summary>
        /// Handle of the last alert shown from OnAppearing, kept so OnDisappearing can dismiss it
        /// if it is still open when the page leaves.
        /// </summary>
        private IDisposable popup;

        /// <summary>
        /// versionId is either a version string or one of two iOS markers, "iOSempty" and
        /// "iOSinvalid", which both hide the version label.
        /// </summary>
        public LoginPage(string versionId)
        {
            // Clears any busy indicator left from the previous screen before this page builds.
            App.ActivityIndicator.Dismiss();
            InitializeComponent();
            loginViewModel = new LoginViewModel(App.DataService);
            BindingContext = loginViewModel;

            LoginControl.PageTitle.Text = "Patient Flow";

            // In identity provider mode the credentials come from the browser flow, so the typed
            // fields and the remember-me switch are hidden.
            if (App.UseIdentityProviderLogin)
            {
                LoginControl.UserNameControl.IsVisible = false;
                LoginControl.PasswordControl.IsVisible = false;
                LoginControl.KeepLoggedInControl.IsVisible = false;
                LoginControl.KeepLoggedInLabelControl.IsVisible = false;
            }

            if (Device.RuntimePlatform == "iOS")
            {
                LoginControl.IsVisibleSettingsButton = false;

                //this is to fix white background issue for login entry fields
                LoginControl.UserNameControl.HeightRequest = 30.0;
                LoginControl.PasswordControl.HeightRequest = 30.0;
            }

            if (versionId == "iOSempty")
            {
                // Hiding the version label also blocks OnLogin, because OnLogin refuses to log in
                // while the label is hidden.
                LoginControl.AppVersionLabelText = ""; //this is to prevent an override on Login
                LoginControl.IsVisibleAppVersion = false;
            }
            else if (versionId == "iOSinvalid")
            {
                LoginControl.AppVersionLabelText = ""; //this is to prevent an override on Login
                LoginControl.IsVisibleAppVersion = false;
            }
            else
            {
                // Stored as the system version only when a real version string arrives, not for
                // either marker value.
                Settings.SystemVersion = versionId;
                LoginControl.AppVersionLabelText = string.Format("Version {0}", versionId);
            }

            LoginControl.CopyrightLabel1.Text =
                string.Format("© {0} Example Medical Systems and/or its affilliates.", DateTime.UtcNow.Year);

            LoginControl.LoginButtonControl.GradientColorStart = (string) Application.Current.Resources["ButtonStartColor"];
            LoginControl.LoginButtonControl.GradientColorStop = (string) Application.Current.Resources["ButtonStopColor"];
            LoginControl.LoginButtonControl.BorderColor =
                Color.FromHex((string) Application.Current.Resources["ButtonBorderColor"]);

            // The button starts dimmed and disabled in password mode until EnableLoginButton sees
            // both fields filled, and starts enabled in identity provider mode.
            if (!App.UseIdentityProviderLogin)
            {
                LoginControl.LoginButtonControl.Opacity = 0.3;
            }
            else
            {
                LoginControl.LoginButtonControl.Opacity = 100;
            }

            LoginControl.LoginButtonControl.BorderRadius = 6;
            LoginControl.LoginButtonControl.FontSize = 17;

            LoginControl.LoginButtonControl.IsEnabled = App.UseIdentityProviderLogin;
            LoginControl.UserNameControl.ValidationCornerRadius = 4;
            LoginControl.UserNameControl.FontAttributes = FontAttributes.None;

            LoginControl.PasswordControl.ValidationCornerRadius = 4;
            LoginControl.PasswordControl.FontAttributes = FontAttributes.None;

            // "Username" marks that no name is remembered, so a stored name is prefilled and
            // remember-me is set on only when it holds a real value.
            if (Settings.UserName != "Username" && !string.IsNullOrWhiteSpace(Settings.UserName))
            {
                LoginControl.UserName = Settings.UserName;
                LoginControl.KeepLoggedIn = true;
            }
        }

        private async void OnSettingsTapped(object sender, EventArgs args)
        {
            await Navigation.PushModalAsync(new ConnectionSettings());
        }

        private async void OnPolicyTapped(object sender, EventArgs args)
        {
            await Navigation.PushModalAsync(new NavigationPage(new Views.Help()));
        }
        /// <summary>
        /// Handlers are attached here and removed in OnDisappearing, so each is attached once even
        /// when the page appears again after a modal page closes.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            LoginControl.OnSettingsTapped += OnSettingsTapped;
            LoginControl.OnLegalNoticeTapped += OnPolicyTapped;
            LoginControl.OnLogin += OnLogin;
            LoginControl.OnUserNameChanged += OnUserNameChanged;
            LoginControl.OnPasswordChanged += OnPasswordChanged;
            LoginControl.OnKeepLoggedInToggled += OnKeepLoggedInToggled;
            //before going to login screen have to check if WebService URL is valid, because of the issue with long init time
            if (Device.RuntimePlatform == "iOS")
            {
                var WebServiceURL = DependencyService.Get<IWebServiceURLManager>().GetSettingsURL();
                
                // The check runs only when the address from the settings manager differs from
                // Settings.ShortServiceUrl.
                if (Settings.ShortServiceUrl != WebServiceURL)
                {
                    if (string.IsNullOrEmpty(WebServiceURL))
                    {
                        LoginControl.AppVersionLabelText = "";
                        LoginControl.IsVisibleAppVersion = false;
                        alert.SetOkText("OK");
                        alert.SetTitle("Connection Error");
                        alert.SetMessage("WebService URL is empty, check Settings");
                        popup = UserDialogs.Instance.Alert(alert);
                    }
                    else
                    {
                        App.ActivityIndicator.Show("Connecting to WebService");
                        
                        // The same address is used as the API, authentication and token-refresh
                        // base.
                        Settings.MobileWebApiUrl = WebServiceURL;
                        Settings.AuthenticateUrl = WebServiceURL;
                        Settings.RefreshTokenUrl = WebServiceURL;

                        try
                        {
                            // Fetching the "ENVV" option tests the connection. A returned value
                            // becomes the version label, and any exception is treated as an
                            // invalid address.
                            var sysOption = await App.DataService.GetSysOption("ENVV", false);
                            LoginControl.AppVersionLabelText = string.Format("Version {0}", sysOption);
                            LoginControl.IsVisibleAppVersion = true;

                            App.ActivityIndicator.Dismiss();
                        }
                        catch (Exception)
                        {
                            LoginControl.AppVersionLabelText = "";
                            LoginControl.IsVisibleAppVersion = false;
                            App.ActivityIndicator.Dismiss();
                            alert.SetOkText("OK");
                            alert.SetTitle("Connection Error");
                            alert.SetMessage("WebService URL is invalid, check Settings");
                            popup = UserDialogs.Instance.Alert(alert);
                        }
                    }
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            LoginControl.OnLogin -= OnLogin;
            LoginControl.OnUserNameChanged -= OnUserNameChanged;
            LoginControl.OnPasswordChanged -= OnPasswordChanged;
            LoginControl.OnKeepLoggedInToggled -= OnKeepLoggedInToggled;
            LoginControl.OnLegalNoticeTapped -= OnPolicyTapped;
            LoginControl.OnSettingsTapped -= OnSettingsTapped;
            if (popup != null)
                popup.Dispose();
        }

        private void OnPasswordChanged(object o, TextChangedEventArgs textChangedEventArgs)
        {
            EnableLoginButton();
        }

        /// <summary>
        /// Emptying the username also turns remember-me off. The toggle handler is called directly,
        /// so Settings.UserName is reset to the "Username" marker even if the switch's own event
        /// does not fire.
        /// </summary>
        private void OnUserNameChanged(object o, TextChangedEventArgs textChangedEventArgs)
        {
            EnableLoginButton();
            if (string.IsNullOrEmpty(LoginControl.UserName))
            {
                this.OnKeepLoggedInToggled(LoginControl.RememberMe, false);
                LoginControl.KeepLoggedInControl.IsToggled = false;
            }
        }

        /// <summary>
        /// On untoggle, the remembered name is cleared at once rather than at the next login.
        /// </summary>
        private void OnKeepLoggedInToggled(object sender, bool isToggled)
        {
            if (isToggled)
            {
                loginViewModel.IsRememberToggled = true;
            }
            else
            {
                loginViewModel.IsRememberToggled = false;
                Settings.UserName = "Username";
            }
        }

        /// <summary>
        /// The button is enabled only when both fields are non-empty, or at any time in identity
        /// provider mode. For example, a username with an empty password leaves it disabled at 0.3
        /// opacity.
        /// </summary>
        private void EnableLoginButton()
        {
            if ((!string.IsNullOrEmpty(LoginControl.UserName) && !string.IsNullOrEmpty(LoginControl.Password)) || App.UseIdentityProviderLogin)
            {
                loginViewModel.IsLoginEnabled = true;
                LoginControl.LoginButtonControl.IsEnabled = true;
                
                LoginControl.LoginButtonControl.Opacity = 100;
            }
            else
            {
                loginViewModel.IsLoginEnabled = false;
                LoginControl.LoginButtonControl.IsEnabled = false;

                LoginControl.LoginButtonControl.Opacity = 0.3;
            }
        }

        /// <summary>
        /// The parameter arg4 is not read.
        /// </summary>
        private async void OnLogin(object sender, string userName, string password, string arg4)
        {
            // app versions is not available that means webservice URL invalid
            if (!LoginControl.IsVisibleAppVersion)
            {
                await DisplayAlert("Connection Error", "WebService URL is invalid, check Settings", "OK");
                return;
            }

            var connectivity = DependencyService.Get<IWifiConnectivity>();
            // Only Wi-Fi is checked here, so a device that is not on Wi-Fi is rejected before any
            // request is made.
            bool isConnected = connectivity.IsWifiConnected();

            if (isConnected == false)
            {
                await DisplayAlert("Connection Error", "Could not connect to internet", "OK");
                return;
            }

            // The button is disabled so a second tap cannot start another login while this one is
            // running.
            LoginControl.LoginButtonControl.IsEnabled = false;
            loginViewModel.Username = userName;
            loginViewModel.Password = password;

            try
            {
                if (!App.UseIdentityProviderLogin)
                {
                    App.ActivityIndicator.Show("Authenticating User");
                    // Only AuthenticateUser on the view model is awaited, so this catch covers its
                    // errors. The page's AuthenticateUser and WebAuthenticatorProcessing are async
                    // void and handle their own exceptions.
                    var dorvitoTokenModel = await loginViewModel.AuthenticateUser();
                    loginViewModel.DORVITOTokenModel = dorvitoTokenModel;
                    AuthenticateUser();
                }
                else
                {
                    WebAuthenticatorProcessing();
                }
            }
            catch (Exception e)
            {
                App.ActivityIndicator.Dismiss();
                await DisplayAlert("Authentication Error", e.Message, "OK");
            }
            finally
            {
                loginViewModel.Password = null;
                LoginControl.Password = null;
                LoginControl.PasswordControl.Text = string.Empty;
                EnableLoginButton();
            }
        }

        /// <summary>
        /// Runs the browser login and turns its result into a token model for AuthenticateUser. No
        /// refresh token is required, since only a missing access token counts as failure.
        /// </summary>
        private async void WebAuthenticatorProcessing()
        {
            try
            {
                // The path is joined with no separator, so MobileWebApiUrl must already end with
                // one.
                var authWebUrl = new Uri(Settings.MobileWebApiUrl + "GenerateAuthRequest");
                // The browser flow completes when the server redirects to this scheme, and the
                // tokens are read from that callback.
                var callBackUrl = new Uri("patientflowapp://");

                // An ephemeral session shares no browser cookies, so each login asks for
                // credentials again rather than reusing an earlier sign-in.
                var authResult = await WebAuthenticator.AuthenticateAsync(new WebAuthenticatorOptions
                {
                    Url = authWebUrl,
                    CallbackUrl = callBackUrl,
                    PrefersEphemeralWebBrowserSession = true
                });

                string accessToken = authResult?.AccessToken;
                string refreshToken = authResult?.RefreshToken;

                if (accessToken != null)
                {
                    App.ActivityIndicator.Show("Authenticating User");
                    var tokenModel = new AuthModel();
                    tokenModel.AccessToken = accessToken;
                    tokenModel.RefreshToken = refreshToken;
                    loginViewModel.DORVITOTokenModel = tokenModel;
                    AuthenticateUser();
                }
                else
                {
                    // When no access token comes back, the error text is read from the callback's
                    // "message" property. If the result itself is null, the alert shows no
                    // message.
                    string err = authResult?.Properties["message"];
                    await DisplayAlert("Authentication Error", err, "OK");
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (UnauthorizedAccessException ae)
            {
                await DisplayAlert("Authentication Error", ae.ToString(), "OK");
            }
            catch (Exception e)
            {
                await DisplayAlert("Exception", e.ToString(), "OK");
            }
        }

        /// <summary>
        /// Shared final step for both login modes. It expects loginViewModel.DORVITOTokenModel to
        /// be set already, then loads the person record with it.
        /// </summary>
        private async void AuthenticateUser()
        {
            try
            {
                App.AccountModel = await loginViewModel.GetPerson();
                // An account with neither role is treated as a housekeeper, so every account
                // continues with at least one role.
                if (App.AccountModel.IsHouseKeeper == false && App.AccountModel.IsTransporter == false)
                {
                    App.AccountModel.IsHouseKeeper = true;
                }

                // A positive MultiRoleUserPersNbr means a second linked account is loaded.
                // Otherwise the multi-user account is cleared, so no earlier login's account
                // remains.
                if (App.AccountModel.MultiRoleUserPersNbr > 0)
                    App.AccountModelMultiUser = await loginViewModel.GetPersonMultiUser();
                else
                    App.AccountModelMultiUser = null;

                if (App.AccountModel.IsAuthenticated)
                {
                    if (!App.UseIdentityProviderLogin)
                    {
                        LoginControl.LoginButtonControl.IsEnabled = true;

                        if (loginViewModel.IsRememberToggled)
                        {
                            // The name is saved only on a successful login with remember-me on,
                            // and this is what the constructor prefills next time.
                            Settings.UserName = loginViewModel.Username;
                        }

                        loginViewModel.Password = null;
                        LoginControl.Password = null;
                        LoginControl.PasswordControl.Text = string.Empty;
                    }
                    else
                    {
                        // In identity provider mode the push token is registered here instead of
                        // using a saved username.
                        await loginViewModel.UpdatePushTokenForSamlLogin();
                    }
                    // Reset first so no count from an earlier session remains if the fetch fails.
                    App.messageCount = 0;
                    App.messageCount = await App.DataService.GetMessageCount(App.AccountModel);

                    if ((App.AccountModelMultiUser != null))
                    {
                        int mycount = App.messageCount;
                        int usercount = await App.DataService.GetMessageCount(App.AccountModelMultiUser);

                        // The badge total covers both accounts. For example, 3 messages for the
                        // user plus 2 for the linked account gives 5.
                        App.messageCount = mycount + usercount;
                    }
                    
                    // On iOS, Home is pushed modally over this page. Other platforms replace the
                    // main page, so there is nothing to go back to.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await Navigation.PushModalAsync(new Home());
                    }
                    else
                    {
                        Application.Current.MainPage = new Home();
                    }
                }
                else
                {
                    LoginControl.Password = null;
                    LoginControl.PasswordControl.Text = string.Empty;
                    // A failed login also forgets the remembered name, so the next launch starts
                    // with empty fields.
                    Settings.UserName = "Username";
                    App.ActivityIndicator.Dismiss();

                    await DisplayAlert("Authentication Error", App.AccountModel.Error, "OK");
                }
            }
            catch (EndpointNotFoundException e)
            {
                App.ActivityIndicator.Dismiss();
                await DisplayAlert("Connection Error", e.Message, "OK");
            }
            catch (NoWifiConnectionException nci)
            {
                App.ActivityIndicator.Dismiss();
                await DisplayAlert("Connection Error", nci.message, "OK");
            }
            catch (Exception ex)
            {
                App.ActivityIndicator.Dismiss();
                await DisplayAlert("Authentication Error", ex.Message, "OK");
            }
        }
    }
}
