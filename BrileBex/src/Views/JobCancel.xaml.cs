/*
 * Lets the user choose a cancellation reason for one job workflow and submit it, then returns to a
 * fresh job list. The constructor keeps the workflow number and a copy of the reason list. The
 * picker is filled from that list in the same order, so the picker's selected index points
 * straight into it. Page appearance, Save and Cancel all go through DoProcessing with a command
 * string. DoProcessing first requires Wi-Fi and a signed-in account, then maps failures to alerts,
 * a return to login, or a fading no-connection banner.
 */
using BrileBex.Common.Dependencies;
using BrileBex.Common.Exceptions;
using BrileBex.Common.Helpers;
using BrileBex.Common.Models;
using BrileBex.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JobCancel : ContentPage
	{
        long wkFlowNbr;
        /// <summary>
        /// Must stay in the same order as the picker items, because Save reads it by the picker's
        /// SelectedIndex.
        /// </summary>
        List<ReasonDto> reasons;
        JobCancelViewModel jobCancelViewModel;
        public JobCancel(long jobWkFlowNbr, IEnumerable<ReasonDto> reasonslist)
		{
			InitializeComponent ();
            jobCancelViewModel = new JobCancelViewModel();
            BindingContext = jobCancelViewModel;
            wkFlowNbr = jobWkFlowNbr;
            // Reads the incoming sequence once into a list, so indexing by picker position is
            // possible and stays fixed for the page's life.
            reasons = new List<ReasonDto>(reasonslist);
        }

        /// <summary>
        /// Commands are matched by exact string, and an unknown command does nothing. If no account
        /// is signed in, nothing runs and no message is shown.
        /// </summary>
        protected async Task DoProcessing(string processing)
        {
            Exception exp;
            App.ShouldLogoutMethod();
            // This check happens before any command runs, so even Cancel cannot leave the page
            // while offline; only the banner appears.
            if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
            {
                jobCancelViewModel.NoConnection = false;
                if (App.AccountModel != null)
                {
                    try
                    {
                        if (processing == "OnAppearing")
                        {
                            // Runs on every OnAppearing, so the reasons are added only while the
                            // picker is empty; returning to this page keeps one item per reason.
                            if (SelectReason.Items.Count == 0)
                            {
                                foreach (ReasonDto reason in reasons)
                                {
                                    SelectReason.Items.Add(reason.Descript);
                                }
                            }
                        }
                        else if (processing == "Save")
                        {
                            // With no reason picked, only the error label is shown and nothing is
                            // sent.
                            if (SelectReason.SelectedItem == null)
                            {
                                ErrorLabel.IsVisible = true;
                            }
                            else
                            {
                                App.ActivityIndicator.Show("Processing");
                                // Example: picking the third entry gives SelectedIndex 2, so
                                // reasons[2].WkflowStatReasCd is sent with the workflow number.
                                var result = await jobCancelViewModel.UpdateJobStatusWithCancel(wkFlowNbr, reasons[SelectReason.SelectedIndex].WkflowStatReasCd);
                                // If the call throws, this line is skipped and each catch block
                                // dismisses the indicator instead.
                                App.ActivityIndicator.Dismiss();
                                if (!result.Succeeded)
                                {
                                    // When the result reports this previous status code, a warning
                                    // is shown instead of the generic error.
                                    if (result.PrevWkflowStatCd == "CMPL")
                                    {
                                        await DisplayAlert("Warning", "Job has been updated elsewhere, press OK to refresh job list", "OK");
                                    }
                                    else
                                    {
                                        var submitErrorChoice = await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details");
                                        // A two-button DisplayAlert returns false when the second
                                        // button ("Details") is pressed.
                                        if (!submitErrorChoice)
                                        {
                                            await DisplayAlert("Error Details", result.Error, "OK");
                                        }
                                    }
                                }
                                // Runs after both success and a reported failure, so the job list
                                // is always rebuilt. An exception skips it and leaves this page
                                // open.
                                App.home.Detail = new NavigationPage(new JobList());

                            }
                        }
                        else if (processing == "Cancel")
                        {
                            // Leaves without saving anything.
                            await Navigation.PopAsync();
                        }

                    }
                    catch (UnauthorizedException)
                    {
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                        // Clears the session state before the login page replaces the whole main
                        // page.
                        App.AccountModel = null;
                        App.masterPage = null;
                        App.home = null;
                        Application.Current.MainPage = new LoginPage(Settings.SystemVersion);
                    }
                    catch (NoWifiConnectionException)
                    {
                        App.ActivityIndicator.Dismiss();
                        // Starting at zero opacity makes FadeTo animate the banner in over 300 ms
                        // instead of popping it in.
                        noConnection.Opacity = 0;
                        noConnection.IsVisible = true;
                        await noConnection.FadeTo(1, 300);
                    }
                    catch (TimeoutException)
                    {
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
                    }
                    catch (Exception e)
                    {
                        exp = e;
                        App.ActivityIndicator.Dismiss();
                        var submitErrorChoice = await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details");
                        if (!submitErrorChoice)
                        {
                            await DisplayAlert("Error Details", exp.Message, "OK");
                        }
                    }
                }
            }
            else
            {
                App.ActivityIndicator.Dismiss();
                noConnection.Opacity = 0;
                noConnection.IsVisible = true;
                await noConnection.FadeTo(1, 300);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Since OnAppearing is async void, exceptions that escape DoProcessing would not reach
            // the caller; DoProcessing handles its own.
            await DoProcessing("OnAppearing");
        }

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Save");
        }

        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Cancel");
        }

        void SelectReason_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // The Save button is enabled and recolored only once the picker loses focus with a
            // selection made.
            if(((Picker)sender).SelectedIndex != -1)
            {
                SaveButton.BackgroundColor = Color.FromHex("#136e77");
                SaveButton.IsEnabled = true;
            }
        }
	}
}
