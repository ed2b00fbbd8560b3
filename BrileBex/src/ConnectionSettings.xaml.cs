/*
 * Lets the user enter a server address, stores it as the API, authentication and refresh-token
 * URL, then tests it by fetching three system options before switching to the login page. Pressing
 * Enter in the entry runs the same handler as the button. A connectivity exception shows an alert;
 * any other failure clears the stored API URL and shows a red message.
 */
using BrileBex.Common;
using BrileBex.Common.Helpers;
using BrileBex.Common.Interfaces;
using BrileBex.Models;
using BrileBex.Views;
using BrileBex.Common.Dependencies;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using BrileBex.Common.Exceptions;
using System.ServiceModel;

namespace BrileBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionSettings : ContentPage
    {
        /// <summary>
        /// Static, so every instance shares it; each constructor reassigns it from App.DataService.
        /// </summary>
        private static IDataService dataService;
        string serverurl = Settings.ShortServiceUrl;

        public ConnectionSettings()
        {
            InitializeComponent();
            dataService = App.DataService;
          
            if (serverurl != null || serverurl != "")
            {
                URL_Entry.Text = serverurl;
            }

            URL_Entry.Completed += (s, e) =>
            {
                // The handler reads neither sender nor args, so nulls are passed.
                Button_Clicked(null, null);
            };
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            App.ActivityIndicator.Show("Validating URL");

            var url = URL_Entry.Text;

            if (url == null || url == "")
            {
                App.ActivityIndicator.Dismiss();
                Message.Text = "No URL entered";
                Message.BackgroundColor = Color.Red;
                return;
            }

            try
            {
                //Set User URLs
                Settings.MobileWebApiUrl = url;
                Settings.AuthenticateUrl = url;
                Settings.RefreshTokenUrl = url;

                //ping server
                var versionId = await dataService.GetSysOption("ENVV", false);
                // These three calls double as the reachability check: if any throws, the catch
                // blocks below handle it.
                var serverID = await dataService.GetSysOption("SERVERID", false);
                var useIDP = await dataService.GetSysOption("UIDP", false);

                DependencyService.Get<IPushNotificationRegister>().ExtractTokenAndRegister(serverID);
                
                App.ActivityIndicator.Dismiss();

                // Only the exact value "Y" turns identity-provider login on; anything else, null
                // included, turns it off.
                if(useIDP == "Y")
                {
                    App.UseIdentityProviderLogin = true;
                }
                else
                {
                    App.UseIdentityProviderLogin = false;
                }
                // Replacing MainPage swaps the root page instead of pushing onto a navigation
                // stack.
                Application.Current.MainPage = new LoginPage(versionId); // login page
            }
            catch(NoWifiConnectionException ex)
            {
                App.ActivityIndicator.Dismiss();
                await DisplayAlert("Error", ex.message, "OK");
            }
            catch (Exception)
            {
                Settings.MobileWebApiUrl = string.Empty;
                App.ActivityIndicator.Dismiss();
                Message.Text = "URL is not Valid";
                Message.BackgroundColor = Color.Red;
            }
        }
    }
}
