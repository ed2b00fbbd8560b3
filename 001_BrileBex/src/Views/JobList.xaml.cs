using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    using Acr.UserDialogs;
    using BrileBex.Common;
    using BrileBex.Common.Dependencies;
    using BrileBex.Common.Exceptions;
    using BrileBex.Common.Helpers;
    using BrileBex.Common.Services;
    using BrileBex.ViewModels;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobList : ContentPage
    {
        private JobsListViewModel jobsListViewModel;

        public JobList()
        {

            this.InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetBackButtonTitle(this, "Back");
            
            this.jobsListViewModel = new JobsListViewModel(App.DataService);
            this.jobsListViewModel.Navigation = this.Navigation;
            this.BindingContext = this.jobsListViewModel;
        }

        /// <summary>
        /// async void because OnAppearing cannot return a Task; exceptions escaping DoProcessing
        /// would not reach a caller, so DoProcessing catches its own failures.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await DoProcessing();    
        }

        public async void JobList_Refresh_Clicked(System.Object sender, System.EventArgs e)
        {
            await DoProcessing();
        }

        protected async Task DoProcessing()
        {
            // Runs before the connectivity check so the logout check happens on every appearance
            // and refresh, even without Wi-Fi.
            App.ShouldLogoutMethod();
            if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
            {
                jobsListViewModel.NoConnection = false;
                // With no account loaded nothing is fetched and the page keeps its previous lists
                // and title.
                if (App.AccountModel != null)
                {
                    try
                    {
                        int jobs = 0;
                        App.ActivityIndicator.Show("Retrieving Jobs");
                        // Worklist mode needs both the main account and the multi-user account
                        // checked in; then both the transport and bed turnover lists are shown
                        // together.
                        if (App.AccountModel.IsCheckedIn && (App.AccountModelMultiUser != null) &&
                             App.AccountModelMultiUser.IsCheckedIn)
                        {
                            this.Title = "Worklist";

                            this.TransportList.IsVisible = true;
                            // The assignment stores the icon setting on the view model and uses
                            // the same value for visibility, so exactly one of BTOListIconView and
                            // BTOList is shown.
                            this.BTOListIconView.IsVisible = jobsListViewModel.IsUseIconEnabled = await jobsListViewModel.IsCleanTypeIconBedTileTurnedOn();

                            this.BTOList.IsVisible = !jobsListViewModel.IsUseIconEnabled;

                            // In worklist mode headers are set to an empty string instead of null
                            // so each list shows its header; the other branches clear them with
                            // null.
                            this.BTOList.Header = "";
                            this.BTOListIconView.Header = "";
                            this.BTOList.Footer = null;
                            BTOListIconView.Footer = null;
                            this.TransportList.Header = "";
                            this.TransportList.Footer = null;
                        }
                        else if (App.AccountModel.IsTransporter)
                        {
                            this.Title = "Transport Jobs";

                            this.BTOList.IsVisible = false;
                            this.BTOListIconView.IsVisible = false;

                            this.BTOList.Header = null;
                            this.BTOListIconView.Header = null;
                            this.BTOList.Footer = null;
                            BTOListIconView.Footer = null;
                            this.TransportList.Header = null;
                            this.TransportList.Footer = null;

                        }
                        else
                        {
                            this.Title = "Bed Turnover Jobs";

                            this.TransportList.IsVisible = false;
                            this.BTOListIconView.IsVisible = jobsListViewModel.IsUseIconEnabled = await jobsListViewModel.IsCleanTypeIconBedTileTurnedOn();
                            this.BTOList.IsVisible = !jobsListViewModel.IsUseIconEnabled;
                            this.BTOList.Header = null;
                            this.BTOListIconView.Header = null;
                            this.BTOList.Footer = null;
                            BTOListIconView.Footer = null;
                            this.TransportList.Header = null;
                            this.TransportList.Footer = null;
                        }

                        // The layout above is set from the check-in state held before this call;
                        // the branches below re-read it after GetPersStatus, so the title can
                        // change once the fresh status arrives.
                        App.AccountModel = await this.jobsListViewModel.GetPersStatus(App.AccountModel);

                        if (App.AccountModel.IsCheckedIn && (App.AccountModelMultiUser != null) &&
                            App.AccountModelMultiUser.IsCheckedIn)
                        {
                            this.Title = "Worklist";

                            jobs = await this.jobsListViewModel.GetTransportJobList();
                            // An empty-string footer is shown only when a list came back with zero
                            // jobs; null removes it again when jobs exist.
                            if (jobs != 0)
                            {
                                this.TransportList.Footer = null;
                            }
                            else
                            {
                                this.TransportList.Footer = "";
                            }
                            // jobs is overwritten here, so after worklist mode the no-jobs check
                            // below depends only on the bed turnover count.
                            jobs = await this.jobsListViewModel.GetBTOJobList();
                            if (jobs != 0)
                            {
                                this.BTOList.Footer = null;
                                this.BTOListIconView.Footer = null;
                            }
                            else
                            {
                                this.BTOList.Footer = "";
                                this.BTOListIconView.Footer = "";
                            }
                        }
                        else if (App.AccountModel.IsTransporter && App.AccountModel.IsCheckedIn)
                        {
                            this.Title = "Transport Jobs ✔";

                            jobs = await this.jobsListViewModel.GetTransportJobList();
                        }
                        else if (App.AccountModel.IsTransporter && (App.AccountModel.IsCheckedIn == false))
                        {
                            this.Title = "Transport Jobs";

                            jobs = await this.jobsListViewModel.GetTransportJobList();
                        }
                        else if (App.AccountModel.IsHouseKeeper && App.AccountModel.IsCheckedIn)
                        {
                            this.Title = "Bed Turnover Jobs ✔";

                            jobs = await this.jobsListViewModel.GetBTOJobList();
                        }
                        else
                        {
                            this.Title = "Bed Turnover Jobs";

                            jobs = await this.jobsListViewModel.GetBTOJobList();
                        }

                        // jobs holds the count from the last list fetched in whichever branch ran.
                        if (jobs == 0)
                        {
                            this.No_Jobs_Label.IsVisible = true;
                        }
                        else
                        {
                            this.No_Jobs_Label.IsVisible = false;
                        }

                        // The no-jobs label stays hidden in worklist mode, or when a multi-role
                        // person number is above zero and a multi-user account exists, even if the
                        // count was zero.
                        if (((App.AccountModel.IsCheckedIn && (App.AccountModelMultiUser != null) &&
                            App.AccountModelMultiUser.IsCheckedIn) || ((App.AccountModel.MultiRoleUserPersNbr > 0) && (App.AccountModelMultiUser != null))))
                        {
                            this.No_Jobs_Label.IsVisible = false;
                        }

                        App.ActivityIndicator.Dismiss();



                    }
                    catch (UnauthorizedException ex)
                    {
                        // authentication went bad.
                        App.ActivityIndicator.Dismiss();
                        // The dialog is awaited before state is cleared, so the user sees it
                        // before the page is replaced with a login page.
                        await this.DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                        // Clearing the account and cached pages makes the next login build them
                        // anew; with AccountModel null a later DoProcessing call skips fetching.
                        App.AccountModel = null;
                        App.masterPage = null;
                        App.home = null;
                        Application.Current.MainPage = new LoginPage(Settings.SystemVersion);
                    }
                    catch (NoWifiConnectionException noWifiEx)
                    {
                        App.ActivityIndicator.Dismiss();
                        // The flag is set so the view can show its no-connection state instead of
                        // an alert.
                        jobsListViewModel.NoConnection = true;
                        return;
                    }
                    catch (TimeoutException tieaoutEx)
                    {
                        App.ActivityIndicator.Dismiss();
                        await this.DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
                    }
                    catch (Exception ex)
                    {
                        App.ActivityIndicator.Dismiss();
                        // DisplayAlert returns false for the cancel button, which here is labelled
                        // Details, so false means the user asked for the message.
                        var result = await this.DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details");
                        if (result == false)
                        {
                            await this.DisplayAlert("Error Details", ex.Message, "OK");
                        }
                    }
                }
            }
            else
            {
                // Dismiss is called here as well, since a refresh can start while the indicator
                // from an earlier call is still showing.
                App.ActivityIndicator.Dismiss();
                jobsListViewModel.NoConnection = true;
            }
        }
    }
}
