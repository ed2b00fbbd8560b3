/*
 * Shows the replies to one message and lets the user send a new reply or go back. The page
 * appearing and both button clicks all route through DoProcessing, which picks its action from a
 * string; it acts only when Wi-Fi is connected and an account is signed in. Failures become
 * alerts, a connection flag on the view model, or a forced return to the login page. The view
 * model holds the displayed state and does the sending.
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

namespace BrileBex.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageReply {
        MessageReplyViewModel messageReplyViewModel;
        /// <summary>
        /// The message passed in at construction; its replies are loaded each time the page
        /// appears.
        /// </summary>
        MessageDto message;

        public MessageReply(MessageDto newMessage) {
            InitializeComponent();
            message = newMessage;
            messageReplyViewModel = new MessageReplyViewModel(App.DataService);
            // The page binds to this view model, so flags such as NoConnection set on it drive the
            // view.
            BindingContext = messageReplyViewModel;
        }

        /// <summary>
        /// The processing argument must exactly match "OnAppearing", "OnReply" or "Cancel"; any
        /// other value does nothing. If no account is signed in, nothing runs and no alert appears.
        /// </summary>
        protected async Task DoProcessing(string processing) {
            App.ShouldLogoutMethod();
            if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected()) {
                messageReplyViewModel.NoConnection = false;
                if (App.AccountModel != null) {
                    try {
                        if (processing == "OnAppearing") {
                            messageReplyViewModel.SetMessageReplies(message);
                        }else if (processing == "OnReply") {
                            // This repeats the check made in MessageText_TextChanged, so an empty
                            // reply is refused even if the button was somehow pressed.
                            if (string.IsNullOrEmpty(MessageText.Text)) {
                                await DisplayAlert("Error", "Please enter a message", "OK");
                            }else { 
                                App.ActivityIndicator.Show("Sending Message");
                                var result = await messageReplyViewModel.SendAdHocMessage(MessageText.Text);
                                // The indicator is dismissed before the result is checked, so it
                                // closes on both success and failure.
                                App.ActivityIndicator.Dismiss();
                                if (result.Succeeded) {
                                    // Replacing the detail with a fresh Inbox leaves this page.
                                    // The success alert is therefore raised on the new detail
                                    // page.
                                    App.home.Detail = new NavigationPage(new Inbox());
                                    await App.home.Detail.DisplayAlert("Success", "Message Sent", "OK");
                                }else {
                                    await DisplayAlert("Error", result.Error, "OK");
                                }
                            }
                        }else if (processing == "Cancel") {
                            await Navigation.PopAsync();
                        }
                    }catch (UnauthorizedException) {
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                        // Clearing the signed-in account and the shell pages before showing the
                        // login page means nothing from the old session is reused.
                        App.AccountModel = null;
                        App.masterPage = null;
                        App.home = null;
                        Application.Current.MainPage = new LoginPage(Settings.SystemVersion);
                    }catch (NoWifiConnectionException) {
                        App.ActivityIndicator.Dismiss();
                        messageReplyViewModel.NoConnection = true;
                    }catch (TimeoutException) {
                        App.ActivityIndicator.Dismiss();
                        await DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
                    }catch (Exception exp) {
                        App.ActivityIndicator.Dismiss();
                        var result = await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details");
                        // With two buttons, DisplayAlert returns false when "Details" is tapped,
                        // which shows the exception message.
                        if (!result) {
                            await DisplayAlert("Error Details", exp.Message, "OK");
                        }
                    }
                }
            }else {
                App.ActivityIndicator.Dismiss();
                messageReplyViewModel.NoConnection = true;
            }
        }

        protected override async void OnAppearing() {
            base.OnAppearing();
            await DoProcessing("OnAppearing");
        }

        private async void SendButton_Clicked(object sender, EventArgs e) {
            await DoProcessing("OnReply");
        }

        private async void CancelButton_Clicked(object sender, EventArgs e) {
            await DoProcessing("Cancel");
        }

        /// <summary>
        /// Send is enabled, in the darker colour, only while the reply box has text.
        /// </summary>
        private void MessageText_TextChanged(object sender, TextChangedEventArgs e) {
            if (!string.IsNullOrEmpty(MessageText.Text)) {
                SendButton.BackgroundColor = Color.FromHex("#136e77");
                SendButton.IsEnabled = true;
            } else {
                SendButton.BackgroundColor = Color.FromHex("#acc2c4");
                SendButton.IsEnabled = false;
            }
        }
    }
}
