/*
 * Shows one inbox message and lets the user reply to it or delete it. The constructor stores the
 * passed message and binds a new view model. OnAppearing and both button handlers call
 * DoProcessing with a string key that picks the action. DoProcessing checks Wi-Fi and the
 * logged-in account first, then runs the action. Failures become alerts, a no-connection flag, or
 * a return to the login page.
 */
using BrileBex.Common.Dependencies;
using BrileBex.Common.Exceptions;
using BrileBex.Common.Helpers;
using BrileBex.Common.Models;
using BrileBex.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageDetail : ContentPage
    {
        private MessageDetailViewModel messageDetailViewModel;
        /// <summary>
        /// Message passed in from the inbox; only its MsgNbr and PersNbr are read, to load the full
        /// details.
        /// </summary>
        private MessageDto message;
        public MessageDetail(MessageDto newMessage)
        {
            InitializeComponent();

            //iOS back button text.
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetBackButtonTitle(this, "Inbox");

            message = newMessage;
            messageDetailViewModel = new MessageDetailViewModel(App.DataService);
            BindingContext = messageDetailViewModel;
        }

        /// <summary>
        /// Only "OnAppearing", "OnReply" and "OnDelete" trigger an action; any other key just runs
        /// the connectivity and account checks.
        /// </summary>
        protected async Task DoProcessing(string processing)
        {
            Exception exp = null;
            App.ShouldLogoutMethod();

            if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
            {
                messageDetailViewModel.NoConnection = false;
                // With no account model the action is skipped silently, with no alert.
                if (App.AccountModel != null)
                {
                    try
                    {
                        if (processing == "OnAppearing")
                        {
                            //pull the message details
                            await messageDetailViewModel.SetMessageDetails(message.MsgNbr, message.PersNbr);
                        }
                        if (processing == "OnReply")
                        {
                            // The reply page gets the message that SetMessageDetails loaded into
                            // the view model, not the summary passed to the constructor.
                            await Navigation.PushAsync(new MessageReply(messageDetailViewModel.message));
                        }
                        if (processing == "OnDelete")
                        {
                            App.ActivityIndicator.Show("Deleting");
                            await messageDetailViewModel.DeleteMessage();
                            // The page is popped only after the delete returns, so a failed delete
                            // keeps the user here with an alert.
                            await Navigation.PopAsync();
                        }
                    }
                    catch (UnauthorizedException)
                    {
                        //This Exception will happen when team member token has expired.
                        App.ActivityIndicator.Dismiss();
                        // The account and cached pages are cleared before a new login page becomes
                        // the main page, so no stale pages outlive the session.
                        await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                        App.AccountModel = null;
                        App.masterPage = null;
                        App.home = null;
                        App.Current.MainPage = new LoginPage(Settings.SystemVersion);
                    }
                    catch (NoWifiConnectionException)
                    {
                        App.ActivityIndicator.Dismiss();
                        messageDetailViewModel.NoConnection = true;
                    }
                    catch (TimeoutException ex)
                    {
                        exp = ex;
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
                    }
                    catch (Exception ex)
                    {
                        exp = ex;
                        App.ActivityIndicator.Dismiss();
                        // DisplayAlert returns false when "Details" is chosen, which shows the raw
                        // exception message.
                        if (await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details"))
                        {

                        }
                        else
                        {
                            await DisplayAlert("Error Details", exp.Message, "OK");
                        }
                    }
                }
            }
            else
            {
                App.ActivityIndicator.Dismiss();
                messageDetailViewModel.NoConnection = true;
            }
        }

        /// <summary>
        /// This runs on each appearance, including the return from the reply page, so the details
        /// reload each time.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await DoProcessing("OnAppearing");
        }

        /// <summary>
        ///  Reply button navigates to the reply screen, passing the message forward.
        /// </summary>
        private async void ReplyButton_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("OnReply");
        }
        /// <summary>
        ///  Delete Button deletes the message and navigates back
        /// </summary>
        private async void DeleteButton_Clicked(object sender, EventArgs e)
        {
            // Deleting needs a Yes here; choosing No leaves the message untouched.
            if (await DisplayAlert("Delete?", "", "Yes", "No"))
            {
                await DoProcessing("OnDelete");
            }
        }
    }
}
