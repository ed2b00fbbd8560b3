/*
 * Records a delay against a job: the user picks a reason, enters a duration and can choose to stay
 * with the job, then saves. Every action (appearing, save, cancel) goes through DoProcessing with
 * a string key, which checks the session and Wi-Fi first, then branches and turns failures into
 * alerts, a return to login or the fading no-connection banner. The reasons list passed in both
 * fills the picker, by Text, and supplies the Value sent on save, matched by the picker's selected
 * index. The text-change and unfocus handlers enable Save only when both a reason and a duration
 * are present.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrileBex.Common.Dependencies;
using BrileBex.Common.Exceptions;
using BrileBex.Common.Helpers;
using BrileBex.Models;
using BrileBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobDelay : ContentPage
    {
        private JobDelayViewModel jobDelayViewModel;
        private long wkFlowNbr;
        /// <summary>
        /// Picker entries are added in this list's order, so SelectedIndex indexes straight back
        /// into it on save; reordering or filtering either side alone would send the wrong reason.
        /// </summary>
        private List<ReasonItem> reasons;

        public JobDelay(long jobWkFlowNbr, List<ReasonItem> reasonslist)
        {
            InitializeComponent();
            jobDelayViewModel = new JobDelayViewModel();
            BindingContext = jobDelayViewModel;
            wkFlowNbr = jobWkFlowNbr;
            reasons = reasonslist;
        }

        /// <summary>
        /// Only "OnAppearing", "Save" and "Cancel" do anything; any other key passes the checks and
        /// falls through. With no AccountModel, nothing runs after the connectivity check.
        /// </summary>
        protected async Task DoProcessing(string processing)
        {
            App.ShouldLogoutMethod();
            // The check runs before any branch, so while offline even Cancel is blocked: the
            // banner fades in and the page stays.
            bool hasInternetConnection = DependencyService.Get<IWifiConnectivity>().IsWifiConnected();
            if (!hasInternetConnection)
            {
                App.ActivityIndicator.Dismiss();
                noConnection.Opacity = 0.0;
                noConnection.IsVisible = true;
                await noConnection.FadeTo(1, 300);
                return;
            }
            jobDelayViewModel.NoConnection = false;
            if (App.AccountModel != null)
            {
                try
                {
                    if (processing == "OnAppearing")
                    {
                        // OnAppearing runs on every return to this page, so the reasons are added
                        // only while the picker is empty, once each.
                        if (SelectReason.Items.Count == 0)
                        {
                            foreach (ReasonItem reason in reasons)
                            {
                                SelectReason.Items.Add(reason.Text);
                            }
                        }

                    }
                    else if (processing == "Save")
                    {
                        // With no reason chosen, only the reason error is shown and the duration
                        // is not validated at all.
                        if (SelectReason.SelectedItem == null)
                        {
                            ReasonErrorLabel.IsVisible = true;
                        }
                        else
                        {
                            ReasonErrorLabel.IsVisible = false;
                            // validity checks need to be foolproof so server data not corrupted by false info

                            if (ValidateDelayTime(DurationEntry.Text))
                            {
                                App.ActivityIndicator.Show("Save");
                                // The reason code comes from the original list by the picker's
                                // index; the duration is sent as the raw text that has just passed
                                // validation.
                                var result = await jobDelayViewModel.UpdateJobStatusWithDelay(wkFlowNbr,
                                    reasons[SelectReason.SelectedIndex].Value, DurationEntry.Text, StayWithJobSwitch.IsToggled);
                                App.ActivityIndicator.Dismiss();
                                if (!result.Succeeded)
                                {
                                    
                                    // A previous status of "CMPL" gets only a warning; any other
                                    // failure offers "Details", which shows the server's error
                                    // text.
                                    if (result.PrevWkflowStatCd == "CMPL")
                                    {
                                        // job has been updated by someone else by some other means, refresh job list
                                        await DisplayAlert("Warning",
                                              "Job has been updated elsewhere, press OK to refresh job list",
                                              "OK");
                                        }
                                    else if (!await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details"))
                                    {
                                        await DisplayAlert("Error Details", result.Error, "OK");                                        
                                    }
                                }
                                // Runs after both success and failure, replacing the detail page
                                // with a fresh job list so this page leaves the navigation.
                                App.home.Detail = new NavigationPage(new JobList()); // need to refresh job list
                                return;
                            }
                        }
                    }
                    else if (processing == "Cancel")
                    {
                        await Navigation.PopAsync(); // return to the page this one was called from
                    }
                }
                catch (UnauthorizedException e)
                {
                    App.ActivityIndicator.Dismiss();
                    await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                    App.AccountModel = null;
                    App.masterPage = null;
                    App.home = null;
                    Application.Current.MainPage = new LoginPage(Settings.SystemVersion);
                }
                catch (NoWifiConnectionException e)
                {
                    App.ActivityIndicator.Dismiss();
                    noConnection.Opacity = 0.0;
                    noConnection.IsVisible = true;
                    await noConnection.FadeTo(1, 300);
                }
                catch (TimeoutException e)
                {
                    App.ActivityIndicator.Dismiss();
                    await DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
                }
                catch (Exception exp)
                {
                    App.ActivityIndicator.Dismiss();
                    // With two buttons, DisplayAlert returns true for "OK" and false for
                    // "Details", so only "Details" opens the second alert.
                    if (!await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details"))
                    {
                        await DisplayAlert("Error Details", exp.Message, "OK");
                    }
                }
            }
        }

        /// <summary>
        /// An async void override; exceptions thrown inside DoProcessing are caught there rather
        /// than here.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await DoProcessing("OnAppearing"); // add reasons to pick
        }

        private async void SaveButton_Clicked(Object sender, EventArgs e)
        {
            await DoProcessing("Save");
        }

        private async void CancelButton_Clicked(Object sender, EventArgs e)
        {
            await DoProcessing("Cancel");
        }

        /// <summary>
        /// Shows DurationErrorLabel on any failure and hides it once the input passes, so the label always
        /// reflects the last validation.
        /// </summary>
        private bool ValidateDelayTime(string delayTime)
        {
            if (string.IsNullOrEmpty(delayTime))
            {
                DurationErrorLabel.IsVisible = true;
                return false;
            }
            else
            {
                DurationErrorLabel.IsVisible = false;
            }

            int delay;

            // int.TryParse accepts surrounding whitespace and a leading sign, so " 12" parses to
            // 12; "abc" or "1.5" fails here.
            if (!int.TryParse(delayTime, out delay))
            {
                DurationErrorLabel.IsVisible = true;
                return false;
            }
            else
            {
                DurationErrorLabel.IsVisible = false;
            }

            // Accepts 1 to 999: "1000" and "-5" parse but fail here, while "045" parses to 45 and
            // passes.
            if (delay <= 0 || delay > 999)
            {
                DurationErrorLabel.IsVisible = true;
                return false;
            }
            else
            {
                DurationErrorLabel.IsVisible = false;
            }
            return true;

        }

        /// <summary>
        /// Only ever enables Save; disabling it when the text is cleared is left to
        /// DurationEntry_TextChanged.
        /// </summary>
        private void SelectReason_Unfocused(object sender, FocusEventArgs e)
        {
            if ((sender as Picker).SelectedIndex != -1 && !string.IsNullOrEmpty(DurationEntry.Text))
            {
                SaveButton.BackgroundColor = Color.FromHex("#136e77");
                SaveButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Runs on every keystroke, so Save tracks the current text: enabled once both fields are
        /// filled, greyed out and disabled otherwise. Non-numeric text still enables it; the
        /// duration is checked only when Save is pressed.
        /// </summary>
        private void DurationEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(DurationEntry.Text) && SelectReason.SelectedIndex != -1)
            {
                SaveButton.BackgroundColor = Color.FromHex("#136e77");
                SaveButton.IsEnabled = true;
            }
            else
            {
                SaveButton.BackgroundColor = Color.FromHex("#acc2c4");
                SaveButton.IsEnabled = false;
            }
        }
    }
}
