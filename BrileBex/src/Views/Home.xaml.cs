/*
 * Home is the app's main shell: a popover menu (the MasterPage kept in App.masterPage) picks what
 * shows in the detail pane, and menu entries with no target page start check-in, check-out and
 * break actions instead. Each action goes through DoProcessing, which checks Wi-Fi, shows the
 * confirm or Device ID prompts, calls App.DataService and turns thrown exceptions into alerts or a
 * return to the login page. State is shared through static App fields: AccountModel,
 * AccountModelMultiUser, masterPage, home and ActivityIndicator. A user with a second role has
 * both accounts checked in, and the break and check-out calls also go to the second account when
 * it has a PersNbr above zero. JobListDataTemplateSelector hands back JobTemplate for every item.
 */
using BrileBex.Common.Helpers;
using BrileBex.Common.Models;
using BrileBex.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrileBex.Common.Exceptions;
using BrileBex.Common.Dependencies;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : MasterDetailPage
    {
        /// <summary>
        /// Builds the shell, wires the menu and, for a user allowed to check in who is not yet
        /// checked in, queues the check-in prompt.
        /// </summary>
        public Home()
        {
            MasterBehavior = MasterBehavior.Popover;
            App.masterPage = new MasterPage();

            InitializeComponent();
            
            Master = App.masterPage;
            // The detail starts on JobList inside a NavigationPage, so the detail always has a
            // navigation stack whose root page DoProcessing later checks by title.
            Detail = new NavigationPage(new JobList());
            App.masterPage.ListView.ItemSelected += OnItemSelected;
            // Publishes this page through App.home; the logout and session-ended paths in
            // DoProcessing set it back to null.
            App.home = this;

            // App.AccountModel is read without a null check here, so it must already be set when
            // Home is built.
            if (App.AccountModel.HasCanCheckInAuthItem)
            {
                if (!App.AccountModel.IsCheckedIn)
                {
                    // Queues the prompt on the UI thread to run after the constructor returns,
                    // rather than showing an alert while the page is still being built.
                    Device.BeginInvokeOnMainThread(() => PromptForCheckIn());
                }
            }
        }

        /// <summary>
        /// Menu handler: entries with a TargetType change the detail page, and entries without one
        /// are matched by their button text to an action. Every handled branch clears the selection
        /// and closes the menu.
        /// </summary>
        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MasterPageItem;
            // Setting SelectedItem back to null raises this event again with a null item, and this
            // check makes that second call do nothing.
            if (item != null)
            {
                if (item.TargetType != null)
                {
                    // Navigation is allowed only on Wi-Fi; otherwise the selection is cleared, the
                    // menu closes and the detail falls back to a new JobList.
                    if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
                    {
                        // TargetType must be a Page type with a public parameterless constructor,
                        // or Activator.CreateInstance or the cast throws here.
                        this.Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargetType));
                        
                        // A ListView raises ItemSelected only when the selection changes, so
                        // clearing it lets the user tap the same entry again later.
                        App.masterPage.ListView.SelectedItem = null;
                        this.IsPresented = false;
                    }
                    else
                    {
                        App.masterPage.ListView.SelectedItem = null;
                        this.IsPresented = false;
                        this.Detail = new NavigationPage(new JobList());
                    }
                }
                else
                {
                    // The text must match exactly. An entry with no TargetType and any other text
                    // closes nothing and starts no action.
                    if (item.Buttontext == "Check In")
                    {
                        App.masterPage.ListView.SelectedItem = null;
                        this.IsPresented = false;
                        PromptForCheckIn();
                    }
                    else if (item.Buttontext == "Check Out")
                    {
                        App.masterPage.ListView.SelectedItem = null;
                        this.IsPresented = false;
                        CheckOutPrompt();
                    }
                    else if (item.Buttontext == "Go On Break")
                    {
                        App.masterPage.ListView.SelectedItem = null;
                        this.IsPresented = false;
                        PromptForOnBreak();
                    }
                    else if (item.Buttontext == "Go Off Break")
                    {
                        App.masterPage.ListView.SelectedItem = null;
                        this.IsPresented = false;
                        PromptForOffBreak();
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation; on Yes it queues PromptForDeviceId, which runs the "DeviceID"
        /// branch of DoProcessing.
        /// </summary>
        private async void PromptForCheckIn()
        {
            bool answer = await DisplayAlert("Check In?", "", "Yes", "No");
            if (answer)
            {
                Device.BeginInvokeOnMainThread(() => PromptForDeviceId());
            }
        }

      
        /// <summary>
        /// This and the next three methods pass DoProcessing the key string that picks its branch;
        /// a key it does not compare against does nothing apart from the login and Wi-Fi checks.
        /// </summary>
        private async void PromptForDeviceId()
        {
            await DoProcessing("DeviceID");
        }

        /// <summary>
        /// Public, unlike the other wrappers, so check-out can be started from outside this page.
        /// </summary>
        public async void CheckOutPrompt()
        {
            await DoProcessing("CheckOut");
        }

        private async void PromptForOnBreak()
        {
            await DoProcessing("OnBreak");
        }

        private async void PromptForOffBreak()
        {
            await DoProcessing("OffBreak");
        }

        /// <summary>
        /// Runs one user action named by processing. The catch blocks only record the exception and
        /// a code (1 unauthorized, 2 no Wi-Fi, 3 timeout, 4 anything else), and the switch after
        /// the try shows the matching alert; 0 means no exception and no follow-up. With no Wi-Fi
        /// it shows an alert and resets the detail, and with a null AccountModel it does nothing.
        /// </summary>
        protected async Task DoProcessing(string processing)
        {
            Exception exp = null;
            int errorType = 0;
            // Runs for every action before the Wi-Fi check and outside the try, so an exception
            // thrown here is not turned into an alert by the switch below.
            App.ShouldLogoutMethod();
            if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
            {
                if (App.AccountModel != null)
                {
                    try
                    {
                        if (processing == "DeviceID")
                        {
                            // Handle Multi User Checkin
                            if (App.AccountModel.MultiRoleUserPersNbr > 0)
                            {
                                // These hold the bed turnover and transport PersNbr values and
                                // accounts. The PersNbr values are passed on but not read further
                                // in this class.
                                long btopers = 0;
                                AccountModel accountbto;
                                long tprtpers = 0;
                                AccountModel accounttprt;
                                // A housekeeper's primary account is the bed turnover one.
                                // Otherwise the second account is the bed turnover one. CheckInBothRoles
                                // relies on this same pairing when it swaps the accounts.
                                if (App.AccountModel.IsHouseKeeper)
                                {
                                    btopers = App.AccountModel.PersNbr;
                                    accountbto = App.AccountModel;
                                    tprtpers = App.AccountModelMultiUser.PersNbr;
                                    accounttprt = App.AccountModelMultiUser;
                                }
                                else
                                {
                                    btopers = App.AccountModelMultiUser.PersNbr;
                                    accountbto = App.AccountModelMultiUser;
                                    tprtpers = App.AccountModel.PersNbr;
                                    accounttprt = App.AccountModel;
                                }
                                // Prompts for two Device IDs in turn, and after that it may swap
                                // App.AccountModel and App.AccountModelMultiUser.
                                await CheckInBothRoles(btopers, accountbto, tprtpers, accounttprt);
                                // Rebuilds the menu so its items match the new check-in state.
                                App.masterPage.PopulateList();
                                // Status is read again after CheckInBothRoles because CheckInBothRoles may have
                                // swapped which account is App.AccountModel.
                                App.AccountModel = await GetPersStatus(App.AccountModel);
                                if (App.AccountModelMultiUser != null)
                                {
                                    // The second account is refreshed only if it is still set.
                                    App.AccountModelMultiUser = await GetPersStatus(App.AccountModelMultiUser);
                                }
                                // The multi-role path always rebuilds the detail, while the
                                // single-role path below does so only when the root page is titled
                                // "Transport Jobs".
                                this.Detail = new NavigationPage(new JobList());

                            }
                            else
                            {
                                // DisplayPromptAsync limits the entry to 20 characters with a
                                // numeric keyboard and returns null when the user taps Cancel.
                                var deviceId = await DisplayPromptAsync("Device ID", "Enter your Device ID", "OK", "Cancel", null, 20, Keyboard.Numeric, "");
                                if (deviceId != null)
                                {
                                    App.ActivityIndicator.Show("Checking In");
                                    // Checks in App.AccountModel with the typed ID and
                                    // App.PushNotificationToken.
                                    var checkInResult = await CheckIn(deviceId);
                                    App.ActivityIndicator.Dismiss();

                                    if (!checkInResult.Succeeded)
                                    {
                                        // Present error to user, ask to try again.
                                        bool answer = await DisplayAlert("Check In Error", checkInResult.Error, "Try Again", "Cancel");
                                        if (answer)
                                        {
                                            // "Try Again" starts a new DoProcessing run through
                                            // PromptForDeviceId, so the login and Wi-Fi checks run
                                            // again before the new prompt.
                                            Device.BeginInvokeOnMainThread(() => PromptForDeviceId());
                                        }
                                        else
                                        {
                                            // NavigationStack[0] is the detail's root page. Only a
                                            // root titled "Transport Jobs" is replaced with a
                                            // fresh JobList, and any other detail page is left as
                                            // it is.
                                            if (this.Detail.Navigation.NavigationStack[0].Title == "Transport Jobs")
                                            {
                                                this.Detail = new NavigationPage(new JobList());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        App.masterPage.PopulateList();
                                        await DisplayAlert("Success", "Successfully Checked In", "OK");
                                        if (this.Detail.Navigation.NavigationStack[0].Title == "Transport Jobs")
                                        {
                                            this.Detail = new NavigationPage(new JobList());
                                        }
                                    }
                                }
                                else
                                {
                                    if (this.Detail.Navigation.NavigationStack[0].Title == "Transport Jobs")
                                    {
                                        this.Detail = new NavigationPage(new JobList());
                                    }
                                }
                            }



                        }
                        else if (processing == "CheckOut")
                        {
                            var answer = await DisplayAlert("Check Out?", "", "Yes", "No");
                            if (answer)
                            {
                                // CheckOut shows the "Logging Out" indicator itself, and only the
                                // failure branch here dismisses it.
                                var checkOutResult = await CheckOut();
                                // Only the primary account's result is checked; CheckOut ignores
                                // the result for the second account.
                                if (!checkOutResult.Succeeded)
                                {
                                    App.ActivityIndicator.Dismiss();

                                    await DisplayAlert("Check Out Error", checkOutResult.Error, "OK");
                                    if (this.Detail.Navigation.NavigationStack[0].Title == "Transport Jobs")
                                    {
                                        this.Detail = new NavigationPage(new JobList());
                                    }
                                }
                                else
                                {
                                    // After a successful check-out the session is logged out, the
                                    // shared App fields are cleared and a new LoginPage becomes
                                    // the root, which drops this Home page.
                                    await App.DataService.Logout(App.AccountModel);
                                    App.AccountModel = null;
                                    App.masterPage = null;
                                    App.home = null;
                                    Application.Current.MainPage = new LoginPage(Settings.SystemVersion);
                                }
                            }
                        }
                        else if (processing == "OnBreak")
                        {
                            var answer = await DisplayAlert("Start Break?", "", "Yes", "No");
                            if (answer)
                            {
                                App.ActivityIndicator.Show("Processing");
                                // As with check-out, the success or error shown depends only on
                                // the primary account's result.
                                var onBreakResult = await PutOnBreak();
                                App.ActivityIndicator.Dismiss();
                                if (!onBreakResult.Succeeded)
                                {
                                    await DisplayAlert("Go On Break Error", onBreakResult.Error, "OK");
                                }
                                else
                                {
                                    App.masterPage.PopulateList();
                                    await DisplayAlert("Success", "Successfully Put On Break", "OK");
                                    if (this.Detail.Navigation.NavigationStack[0].Title == "Transport Jobs")
                                    {
                                        this.Detail = new NavigationPage(new JobList());
                                    }
                                }
                            }
                        }
                        else if (processing == "OffBreak")
                        {
                            var answer = await DisplayAlert("End Break?", "", "Yes", "No");
                            if (answer)
                            {
                                App.ActivityIndicator.Show("Processing");
                                // Same flow as the break start: indicator, call, dismiss, then an
                                // error alert or a menu refresh plus the JobList reset for a
                                // "Transport Jobs" root.
                                var offBreakResult = await PutOffBreak();
                                App.ActivityIndicator.Dismiss();
                                if (!offBreakResult.Succeeded)
                                {
                                    await DisplayAlert("Go Off Break Error", offBreakResult.Error, "OK");
                                }
                                else
                                {
                                    App.masterPage.PopulateList();
                                    await DisplayAlert("Success", "Successfully Taken Off Break", "OK");
                                    if (this.Detail.Navigation.NavigationStack[0].Title == "Transport Jobs")
                                    {
                                        this.Detail = new NavigationPage(new JobList());
                                    }
                                }

                            }
                        }
                    }
                    catch (UnauthorizedException ex)
                    {
                        exp = ex;
                        errorType = 1;
                    }
                    catch (NoWifiConnectionException ex)
                    {
                        exp = ex;
                        errorType = 2;
                    }
                    catch (TimeoutException ex)
                    {
                        exp = ex;
                        errorType = 3;
                    }
                    catch (Exception ex)
                    {
                        exp = ex;
                        errorType = 4;
                    }

                    // Runs after the try, so the alerts and page changes for a failure happen
                    // after the exception has been caught and recorded.
                    switch (errorType)
                    {
                        // An UnauthorizedException clears the same App fields as a check-out and
                        // returns to the login page, but without calling DataService.Logout.
                        case 1:
                            App.ActivityIndicator.Dismiss();
                            await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                            App.AccountModel = null;
                            App.masterPage = null;
                            App.home = null;
                            Application.Current.MainPage = new LoginPage(Settings.SystemVersion);
                            break;
                        // Same message as the Wi-Fi check at the top, and it also resets the
                        // detail to JobList.
                        case 2:
                            App.ActivityIndicator.Dismiss();
                            await DisplayAlert("Action Failed", "No Wi-Fi connection. Please ensure connected to Wi-Fi and try again", "OK");
                            this.Detail = new NavigationPage(new JobList());
                            break;
                        // A timeout only shows an alert; the detail page and account state stay as
                        // they were.
                        case 3:
                            App.ActivityIndicator.Dismiss();
                            await DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
                            break;
                        case 4:
                            App.ActivityIndicator.Dismiss();
                            // "OK" is the accept button and "Details" the cancel button, so a
                            // false answer means the user asked for details, which shows
                            // exp.Message.
                            bool answer = await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details");
                            if(!answer)
                            {
                                await DisplayAlert("Error Details", exp.Message, "OK");
                            }
                            
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // Reached when Wi-Fi is off before any prompt. Dismissing an indicator that may
                // not be showing precedes the alert.
                App.ActivityIndicator.Dismiss();
                await DisplayAlert("Action Failed", "No Wi-Fi connection. Please ensure connected to Wi-Fi and try again", "OK");
                this.Detail = new NavigationPage(new JobList());
            }
        }

        /// <summary>
        /// Returns the account model that DataService.GetPersStatus gives back; callers assign it
        /// back to the App field.
        /// </summary>
        public async Task<AccountModel> GetPersStatus(AccountModel accountModel)
        {
            return await App.DataService.GetPersStatus(accountModel);
        }

        /// <summary>
        /// Runs two prompt loops, bed turnover first and then transport. In each loop, Cancel at
        /// the prompt or in the error alert ends that loop, "Try Again" repeats the prompt, and
        /// success sets that role's flag. The transport loop runs even if the bed turnover one was
        /// cancelled. Afterwards, if only the non-primary role's account got checked in, the two
        /// App accounts swap so that account becomes App.AccountModel.
        /// </summary>
        public async Task CheckInBothRoles(long btoPers, AccountModel btoAccountModel, long tprtPers, AccountModel tprtAccountModel)
        {
           
            bool done = false;
            bool isBTOCheckedIn = false;
            while (!done)
            {
                var deviceId = await DisplayPromptAsync("Device ID", "Bed Turnover Device ID", "OK", "Cancel", null, 20, Keyboard.Numeric, "");
                if (deviceId != null)
                {
                    App.ActivityIndicator.Show("Checking In");
                    // Checks in the bed turnover account passed in, not App.AccountModel.
                    ActionResultDto checkInResult = await CheckInMulti(deviceId, btoPers, btoAccountModel);
                    App.ActivityIndicator.Dismiss();

                    if (!checkInResult.Succeeded)
                    {
                        //// Present error to user, ask to try again.
                        bool answer = await DisplayAlert("Check In Error", checkInResult.Error, "Try Again", "Cancel");
                        if (answer)
                        {
                            done = false;
                        }
                        else
                        {
                            done = true;
                        }
                    }
                    else
                    {
                        await DisplayAlert("Success", "Successfully Checked In", "OK");
                        done = true;
                        isBTOCheckedIn = true;
                    }
                }
                else
                {
                    done = true;
                }
            }

            // Same loop as above, for the transport account and its own flag.
            bool isTransportCheckedIn = false;
            bool tdone = false;
            while (!tdone)
            {

                var deviceId = await DisplayPromptAsync("Device ID", "Transport Device ID", "OK", "Cancel", null, 20, Keyboard.Numeric, "");
                if (deviceId != null)
                {
                    App.ActivityIndicator.Show("Checking In");
                    ActionResultDto checkInResult = await CheckInMulti(deviceId, tprtPers, tprtAccountModel);
                    App.ActivityIndicator.Dismiss();

                    if (!checkInResult.Succeeded)
                    {
                        //// Present error to user, ask to try again.
                        bool answer = await DisplayAlert("Check In Error", checkInResult.Error, "Try Again", "Cancel");
                        if (answer)
                        {
                            tdone = false;
                        }
                        else
                        {
                            tdone = true;
                        }
                    }
                    else
                    {
                        await DisplayAlert("Success", "Successfully Checked In", "OK");
                        tdone = true;
                        isTransportCheckedIn = true;
                    }

                }
                else
                {
                    tdone = true;
                }
            }

            // Example: a housekeeper's primary account is bed turnover. If that check-in fails but
            // transport succeeds, the transport account becomes App.AccountModel and the bed
            // turnover one moves to AccountModelMultiUser. If both succeed or both fail, nothing
            // is swapped.
            if(App.AccountModel.IsHouseKeeper)
            {
                // The non-short-circuit & on two bools gives the same result as && here.
                if(isTransportCheckedIn & !isBTOCheckedIn)
                {
                    App.AccountModel = tprtAccountModel;
                    App.AccountModelMultiUser = btoAccountModel;
                }
            }
            else
            {
                // For a user who is not a housekeeper the primary account is transport, so the
                // swap happens when only the bed turnover check-in succeeded.
                if(!isTransportCheckedIn & isBTOCheckedIn)
                {
                    App.AccountModel = btoAccountModel;
                    App.AccountModelMultiUser = tprtAccountModel;
                }
            }
        }

        /// <summary>
        /// Single-role check-in for App.AccountModel. The push token is sent along with the Device
        /// ID.
        /// </summary>
        public async Task<ActionResultDto> CheckIn(string deviceId)
        {
            return await App.DataService.CheckIn(App.AccountModel, deviceId, App.PushNotificationToken);
        }

        /// <summary>
        /// Checks in whichever account is passed as model. The Device ID and push token are sent
        /// the same way as in CheckIn.
        /// </summary>
        public async Task<ActionResultDto> CheckInMulti(string deviceId, long persNbr, AccountModel model)
        {
            return await App.DataService.CheckIn(model, deviceId, App.PushNotificationToken);
        }

        /// <summary>
        /// Ends the break for the primary account and returns only that result. The second account
        /// is also sent EndBreak when it is set and its PersNbr is above zero, and its result is
        /// discarded.
        /// </summary>
        private async Task<ActionResultDto> PutOffBreak()
        {
            ActionResultDto retVar = new ActionResultDto();
            retVar = await App.DataService.EndBreak(App.AccountModel);
            if (App.AccountModelMultiUser != null)
            {
                if (App.AccountModelMultiUser.PersNbr > 0)
                {
                    await App.DataService.EndBreak(App.AccountModelMultiUser);
                }

            }
            return retVar;
        }

        /// <summary>
        /// Mirrors PutOffBreak: the primary result decides success, and the second account (set,
        /// PersNbr above zero) is put on break too with its result discarded.
        /// </summary>
        private async Task<ActionResultDto> PutOnBreak()
        {
            ActionResultDto retval = new ActionResultDto();
            retval = await App.DataService.PutOnBreak(App.AccountModel);
            if (App.AccountModelMultiUser != null)
            {
                if (App.AccountModelMultiUser.PersNbr > 0)
                {
                    await App.DataService.PutOnBreak(App.AccountModelMultiUser);
                }

            }
            return retval;
        }

        /// <summary>
        /// Shows the "Logging Out" indicator, checks out the primary account and, under the same
        /// PersNbr rule, the second account. Only the primary result is returned.
        /// </summary>
        private async Task<ActionResultDto> CheckOut()
        {
            App.ActivityIndicator.Show("Logging Out");
            ActionResultDto retVar = new ActionResultDto();
            retVar = await App.DataService.CheckOut(App.AccountModel);
            if (App.AccountModelMultiUser != null)
            {
                if (App.AccountModelMultiUser.PersNbr > 0)
                {
                    await App.DataService.CheckOut(App.AccountModelMultiUser);
                }
                    
            }
            return retVar;
        }
    }

    /// <summary>
    /// Picks the template for the job list, returning JobTemplate whatever the item or container.
    /// </summary>
    public class JobListDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate JobTemplate { get; set; }

        protected override DataTemplate
            OnSelectTemplate(object item, BindableObject container)
        {
            return JobTemplate;
        }
    }
}
