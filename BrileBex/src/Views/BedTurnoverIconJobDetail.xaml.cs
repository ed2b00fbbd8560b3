/*
 * Shows one bed turnover job, loaded through a view model, and lets the user set it in progress,
 * complete it, delay it or cancel it. The page appearing and each button handler all pass a string
 * key to DoProcessing. DoProcessing checks logout state and Wi-Fi, then runs the branch that
 * matches the key. Status updates send a status code to the view model and then pop the page.
 * Delay and cancel push follow-up pages that share this page's view model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrileBex.ViewModels;
using BrileBex.Common.Dependencies;
using BrileBex.Common.Models;
using BrileBex.Common.Helpers;
using BrileBex.Models;
using BrileBex.Views;
using BrileBex.Common.Exceptions;


namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BedTurnoverIconJobDetail : ContentPage
    {

        /// <summary>
        /// Created in the constructor and used by every branch; the delay and cancel pages also get
        /// it as their binding context, so they act on the same loaded job.
        /// </summary>
        BedTurnoverJobDetailViewModel jobDetailViewModel;

        /// <summary>
        /// Only its WkflowNbr, WkflowStatCd and PersNbr are read, to load details; later branches
        /// read jobDetailViewModel.job instead.
        /// </summary>
        JobDto job;
        /// <summary>
        /// Rebuilt from scratch each time a delay page is opened, so reasons from an earlier visit
        /// do not pile up.
        /// </summary>
        public List<ReasonItem> reasonsList;

        public BedTurnoverIconJobDetail(JobDto newJob)
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, true);

            this.job = newJob;
            jobDetailViewModel = new BedTurnoverJobDetailViewModel(App.DataService);
            jobDetailViewModel.IsUseIconEnabled = true;
            this.BindingContext = jobDetailViewModel;
        }

        protected async Task DoProcessing(string processing)
        {
            // Runs before every action, whatever the key.
            App.ShouldLogoutMethod();

            // When Wi-Fi is down, only the else branch runs: the indicator is dismissed and
            // NoConnection is set, with no alert.
            if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
            {
                jobDetailViewModel.NoConnection = false;
                // With no account model, nothing runs and no message is shown.
                if (App.AccountModel != null)
                {

                    try
                    {
                        // Each key matches at most one of these separate ifs, so one branch runs
                        // at most; an unknown key does nothing.
                        if (processing == "OnAppearing")
                        {
                            // A false result means loading failed: the view model's error text is
                            // shown and the page is popped.
                            if (await jobDetailViewModel.SetJobDetails(job.WkflowNbr, job.WkflowStatCd, job.PersNbr) == false)
                            {
                                await DisplayAlert("Job Detail Alert", jobDetailViewModel.job.Error, "OK");
                                await Navigation.PopAsync();
                            }
                        }

                        if (processing == "InProgress")
                        {
                            App.ActivityIndicator.Show("Processing");
                            // The page is popped whether or not the update succeeded; on failure
                            // the error is shown first.
                            var results = await jobDetailViewModel.UpdateJobStatus("IPRG");
                            if (!results.Succeeded)
                            {
                                await DisplayAlert("Error", results.Error, "OK");
                            }
                            await Navigation.PopAsync();
                            App.ActivityIndicator.Dismiss();
                        }
                        if (processing == "Complete")
                        {
                            App.ActivityIndicator.Show("Processing");
                            var results = await jobDetailViewModel.UpdateJobStatus("CMPL");
                            if (!results.Succeeded)
                            {
                                await DisplayAlert("Error", results.Error, "OK");
                            }
                            await Navigation.PopAsync();
                            App.ActivityIndicator.Dismiss();
                        }
                        if (processing == "Delay")
                        {
                            reasonsList = new List<ReasonItem>();
                            // Turns each delay reason into a ReasonItem, with Descript as the
                            // shown text and WkflowStatReasCd as the value.
                            foreach (ReasonDto reasonItem in jobDetailViewModel.job.DelayReasons)
                            {
                                this.reasonsList.Add(new ReasonItem { Text = reasonItem.Descript, Value = reasonItem.WkflowStatReasCd });
                            }
                            JobDelay jobDelay = new JobDelay(jobDetailViewModel.job.WkflowNbr, this.reasonsList);
                            jobDelay.BindingContext = jobDetailViewModel;
                            await Navigation.PushAsync(jobDelay);

                        }
                        // Builds the same reason list and delay page as the Delay branch.
                        if (processing == "OnDelete")
                        {
                            reasonsList = new List<ReasonItem>();
                            foreach (ReasonDto reasonItem in jobDetailViewModel.job.DelayReasons)
                            {
                                this.reasonsList.Add(new ReasonItem { Text = reasonItem.Descript, Value = reasonItem.WkflowStatReasCd });
                            }
                            JobDelay jobDelay = new JobDelay(jobDetailViewModel.job.WkflowNbr, this.reasonsList);
                            jobDelay.BindingContext = jobDetailViewModel;
                            await Navigation.PushAsync(jobDelay);
                        }
                        if (processing == "Cancel")
                        {
                            // Cancel reasons are passed through as they are, without being turned
                            // into ReasonItems.
                            JobCancel jobCancel = new JobCancel(jobDetailViewModel.job.WkflowNbr, jobDetailViewModel.job.CancelReasons);
                            jobCancel.BindingContext = jobDetailViewModel;
                            await Navigation.PushAsync(jobCancel);
                        }
                    }
                    catch(UnauthorizedException exp)
                    {
                        // Each catch dismisses the indicator, because an exception can skip the
                        // Dismiss that follows Show in the status branches.
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                        // Clears the account and cached pages before replacing the main page, so
                        // the next login starts fresh.
                        App.AccountModel = null;
                        App.masterPage = null;
                        App.home = null;
                        Application.Current.MainPage = new LoginPage(Settings.SystemVersion);
                    }
                    catch (NoWifiConnectionException exp)
                    {
                        App.ActivityIndicator.Dismiss();
                        // Handled like the failed Wi-Fi check above: the flag is set and no alert
                        // is shown.
                        jobDetailViewModel.NoConnection = true;
                    }
                    catch (TimeoutException exp)
                    {
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
                    }
                    catch (Exception exp)
                    {
                        App.ActivityIndicator.Dismiss();
                        // This two-button DisplayAlert returns true for "OK" and false for
                        // "Details", so false shows the exception message.
                        var details = await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details");
                        if (!details) await DisplayAlert("Error Details", exp.Message, "OK");
                    }

                }
            }
            else
            {
                App.ActivityIndicator.Dismiss();
                jobDetailViewModel.NoConnection = true;
            }
        }


        /// <summary>
        /// Runs each time the page appears, including on return from a delay or cancel page, so the
        /// job details are reloaded then.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await DoProcessing("OnAppearing");
        }



        /// <summary>
        /// Each click handler passes its own key to the shared DoProcessing path.
        /// </summary>
        private async void InProgress_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("InProgress");
        }

        private async void Complete_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Complete");
        }

        private async void Delay_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Delay");
        }

        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Cancel");
        }

    }
}
