/*
 * Shows one bed turnover job and sends the page's appearing event and its four button clicks
 * through one dispatcher, which checks the session and Wi-Fi before doing anything. Depending on
 * the step name, it loads the job's details, sets the job status to "IPRG" or "CMPL" and returns
 * to the previous page, or opens a delay or cancel page. The view model made in the constructor is
 * the binding context both for this page and for the pages it opens, so they share its job data
 * and NoConnection flag. Errors become alerts, set the no-connection flag, or send the user back
 * to login.
 */
using BrileBex.Common.Dependencies;
using BrileBex.Models;
using BrileBex.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReasonItem = BrileBex.Models.ReasonItem;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BedTurnoverJobDetail : ContentPage
    {
        /// <summary>
        /// One instance, created in the constructor and shared with the JobDelay and JobCancel
        /// pages.
        /// </summary>
        BedTurnoverJobDetailViewModel jobDetailViewModel;
        /// <summary>
        /// Only WkflowNbr, WkflowStatCd and PersNbr are read from this, to load details; later
        /// steps use jobDetailViewModel.job instead.
        /// </summary>
        Common.Models.JobDto job;
        /// <summary>
        /// Built again from scratch on every Delay step, so reasons from an earlier visit are not
        /// kept.
        /// </summary>
        public List<ReasonItem> reasonsList;

        public BedTurnoverJobDetail(Common.Models.JobDto newJob)
        {
            InitializeComponent();
            job = newJob;
            jobDetailViewModel = new BedTurnoverJobDetailViewModel(App.DataService);
            BindingContext = jobDetailViewModel;
        }

        /// <summary>
        /// Matches the step name exactly and case-sensitively; an unknown name runs only the
        /// session and connection checks.
        /// </summary>
        protected async Task DoProcessing(string processing)
        {
            // Runs before the Wi-Fi check, on every step, including when the page appears.
            App.ShouldLogoutMethod();

            var wifiConnectivity = DependencyService.Get<IWifiConnectivity>();
            // With no Wi-Fi, no step runs and only NoConnection is set, the same outcome as a
            // NoWifiConnectionException.
            if (wifiConnectivity.IsWifiConnected())
            {
                jobDetailViewModel.NoConnection = false;

                // A null account skips every step with no alert, and NoConnection has already been
                // cleared.
                if (App.AccountModel != null)
                {
                    try
                    {
                        if (processing == "OnAppearing")
                        {
                            NavigationPage.SetHasBackButton(this, true);
                            NavigationPage.SetBackButtonTitle(this, "Back");
                            // If loading fails, the error text stored on the view model's job is
                            // shown and the page closes.
                            if (!await jobDetailViewModel.SetJobDetails(job.WkflowNbr, job.WkflowStatCd, job.PersNbr))
                            {
                                await DisplayAlert("Job Detail Alert", jobDetailViewModel.job.Error, "OK");
                                await Navigation.PopAsync();
                            }
                        }
                        if (processing == "InProgress")
                        {
                            Common.Models.ActionResultDto result;
                            App.ActivityIndicator.Show("Processing");
                            // The page is popped on success and on failure alike; a failure with a
                            // previous status of "CMPL" means another device already completed the
                            // job.
                            result = await jobDetailViewModel.UpdateJobStatus("IPRG");
                            if (!result.Succeeded)
                            {
                                if (result.PrevWkflowStatCd == "CMPL")
                                {
                                    await DisplayAlert("Warning", "Job has been completed elsewhere, press OK to refresh job list", "OK");
                                }
                                else
                                {
                                    // With two buttons, DisplayAlert returns true for "OK" and
                                    // false for "Details", so false opens the detail text.
                                    bool answer = await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details");
                                    // User pressed Details
                                    if (!answer)
                                    {
                                        await DisplayAlert("Error Details", result.Error, "OK");
                                    }
                                }
                            }
                            // Popping comes before dismissing the indicator; if the pop throws,
                            // the catch blocks still dismiss it.
                            await Navigation.PopAsync();
                            App.ActivityIndicator.Dismiss();
                        }
                        else if (processing == "Complete")
                        {
                            Common.Models.ActionResultDto result;
                            App.ActivityIndicator.Show("Processing");
                            // Same flow as the InProgress step, but it sets the completed status
                            // code.
                            result = await jobDetailViewModel.UpdateJobStatus("CMPL");
                            if (!result.Succeeded)
                            {
                                if (result.PrevWkflowStatCd == "CMPL")
                                {
                                    await DisplayAlert("Warning", "Job has been completed elsewhere, press OK to refresh job list", "OK");
                                }
                                else
                                {
                                    bool answer = await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details");
                                    // User pressed Details
                                    if (!answer)
                                    {
                                        await DisplayAlert("Error Details", result.Error, "OK");
                                    }
                                }
                            }
                            await Navigation.PopAsync();
                            App.ActivityIndicator.Dismiss();
                        }
                        else if (processing == "Delay")
                        {
                            // Each delay reason's Descript becomes the visible Text and
                            // WkflowStatReasCd becomes the Value.
                            reasonsList = new List<ReasonItem>();
                            foreach (var reason in jobDetailViewModel.job.DelayReasons)
                            {
                                reasonsList.Add(new ReasonItem
                                {
                                    Text = reason.Descript,
                                    Value = reason.WkflowStatReasCd,
                                });
                            }
                            var delayPage = new JobDelay(jobDetailViewModel.job.WkflowNbr, reasonsList);

                            delayPage.BindingContext = jobDetailViewModel;

                            await Navigation.PushAsync(delayPage);
                        }
                        else if (processing == "Cancel")
                        {
                            // Cancel reasons are passed on as they come from the view model,
                            // without the mapping used for delays.
                            var cancelPage = new JobCancel(jobDetailViewModel.job.WkflowNbr, jobDetailViewModel.job.CancelReasons);
                            cancelPage.BindingContext = jobDetailViewModel;
                            await Navigation.PushAsync(cancelPage);

                        }

                    }
                    catch (Common.Exceptions.UnauthorizedException ex)
                    {
                        // Every catch block dismisses the indicator first, since a status update
                        // may have shown it.
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                        // Clearing these app-wide references and replacing MainPage drops the
                        // whole navigation stack, so no other page can still use the ended
                        // session.
                        App.AccountModel = null;
                        App.masterPage = null;
                        App.home = null;

                        Application.Current.MainPage = new LoginPage(Common.Helpers.Settings.SystemVersion);
                    }
                    catch (Common.Exceptions.NoWifiConnectionException ex)
                    {
                        App.ActivityIndicator.Dismiss();
                        jobDetailViewModel.NoConnection = true;
                    }
                    catch (TimeoutException ex)
                    {
                        // Only the indicator is cleared here; the page stays open so the user can
                        // retry.
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
                    }
                    catch (Exception exp)
                    {
                        App.ActivityIndicator.Dismiss();
                        // Any other exception gets the same OK or Details choice as a failed
                        // status update, with the exception message as the details.
                        bool answer = await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details");
                        // User pressed Details
                        if (!answer)
                        {
                            await DisplayAlert("Error Details", exp.Message, "OK");
                        }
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
        /// Runs every time the page comes back into view, including returns from the delay and
        /// cancel pages, so job details are loaded again each time.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await DoProcessing("OnAppearing");
        }

        /// <summary>
        /// Handlers are async void; exceptions thrown during processing are caught inside
        /// DoProcessing rather than here.
        /// </summary>
        async void InProgress_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("InProgress");
        }

        async void Complete_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Complete");
        }        

        async void Delay_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Delay");
        }

        async void Cancel_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Cancel");
        }
    }
}
