/*
 * Backs a page that shows a list loaded by MasterPageViewModel and offers a log-out button. Both
 * actions go through DoProcessing, which first calls App.ShouldLogoutMethod, then requires Wi-Fi
 * and a signed-in account before running the action named by a string key. Failures become alerts.
 * A confirmed log-out or an unauthorized response clears the shared App account and page fields
 * and makes a new LoginPage the main page.
 */
using System;
using System.Threading.Tasks;
using BrileBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrileBex.Common.Models;
using BrileBex.Common.Exceptions;
using BrileBex.Common.Dependencies;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor over App.DataService and set as the binding context;
        /// DoProcessing calls it to load the menu.
        /// </summary>
        MasterPageViewModel masterPageViewModel;
        /// <summary>
        /// Exposes the list view that the XAML declares as listView.
        /// </summary>
        public ListView ListView { get { return listView; } }

        public MasterPage()
        {
            InitializeComponent();
            masterPageViewModel = new MasterPageViewModel(App.DataService);
            BindingContext = masterPageViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads the menu on every appearance, not only the first; PopulateList is async
            // void, so OnAppearing returns without waiting for it.
            PopulateList();
        }

        /// <summary>
        /// processing must be "Populate" or "ButtonClicked"; any other string passes the checks and
        /// does nothing. When App.AccountModel is null, nothing runs and no alert is shown.
        /// </summary>
        protected async Task DoProcessing(string processing)
        {
            App.ShouldLogoutMethod();
            if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
            {
                if (!(App.AccountModel == null))
                {
                    try
                    {
                        if (processing == "Populate")
                        {
                            await masterPageViewModel.PopulateMenuList();
                        }
                        if (processing == "ButtonClicked")
                        {
                            // DisplayAlert returns true for the first button, "Yes".
                            if (await DisplayAlert("Log Out?", "", "Yes", "No"))
                            {
                                App.ActivityIndicator.Show("Logging Out");
                                await App.DataService.Logout(App.AccountModel);
                                // Drops the App-level account and cached pages; assigning MainPage
                                // then replaces the whole navigation stack with the login page.
                                App.AccountModel = null;
                                App.masterPage = null;
                                App.home = null;
                                Application.Current.MainPage = new LoginPage(Common.Helpers.Settings.SystemVersion);
                            }
                        }
                    }
                    catch (UnauthorizedException e)
                    {
                        // An unauthorized response is handled as an ended session, with the same
                        // cleanup as a log-out once the user taps OK.
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                        App.AccountModel = null;
                        App.masterPage = null;
                        App.home = null;
                        Application.Current.MainPage = new LoginPage(Common.Helpers.Settings.SystemVersion);
                    }
                    catch (NoWifiConnectionException e)
                    {
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Action Failed", "No Wi-Fi connection. Please ensure connected to Wi-Fi and try again", "OK");
                    }
                    catch (TimeoutException e)
                    {
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
                    }
                    catch (Exception e)
                    {
                        App.ActivityIndicator.Dismiss();
                        // Tapping "OK" returns true and ends here; tapping "Details" returns false
                        // and goes on to show the exception message.
                        if (await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details"))
                        {
                            return;
                        }
                        await DisplayAlert("Error Details", e.Message, "OK");
                    }
                }
            }
            else
            {
                App.ActivityIndicator.Dismiss();
                await DisplayAlert("Action Failed", "No Wi-Fi connection. Please ensure connected to Wi-Fi and try again", "OK");
            }
        }

        /// <summary>
        /// Callers cannot await this; it starts loading and returns at the first await.
        /// </summary>
        public async void PopulateList()
        {
            await DoProcessing("Populate");
        }

        /// <summary>
        /// Starts the log-out confirmation flow through DoProcessing.
        /// </summary>
        async void Button_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("ButtonClicked");
        }
    }
}
