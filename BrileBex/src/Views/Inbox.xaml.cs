/*
 * Loads, shows, replies to and deletes the signed-in account's messages by sending every
 * appearance, toolbar tap and context-menu action through DoProcessing with a string that names
 * the action. DoProcessing checks Wi-Fi and the account, then runs the matching branch against
 * InboxViewModel. It turns any caught exception into a numbered flag, and that flag picks the
 * alert or logout that follows. After each reload, EnableIcon puts a delete-all item in the
 * toolbar's first slot, enabled only when messages exist and shown only for system version 21.2 or
 * later. The refresh item is added once, when the toolbar is still empty on appearing.
 */
using System.Runtime.CompilerServices;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BrileBex.Common.Models;
using System.ServiceModel;
using BrileBex.Common.Dependencies;
using BrileBex.Common.Helpers;
using BrileBex.ViewModels;
using BrileBex.Common.Exceptions;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Inbox : ContentPage
    {
        /// <summary>
        /// The page binds to this view model, and DoProcessing calls it for every data request and
        /// sets its NoConnection flag.
        /// </summary>
        InboxViewModel inboxViewModel;
        public Inbox()
        {
            InitializeComponent();

            // The view model gets the page's Navigation, so pages it pushes land on the same stack
            // as this page.
            inboxViewModel = new InboxViewModel(App.DataService)
            {
                Navigation = this.Navigation
            };

            BindingContext = inboxViewModel;
        }

        /// <summary>
        /// processing is expected to be "OnAppearing", "Refresh", "OnReply", "OnDelete" or
        /// "DeleteAllItem"; any other string passes the checks but runs no branch. For "OnReply"
        /// and "OnDelete", sender must be the MenuItem whose CommandParameter holds the MessageDto.
        /// </summary>
        protected async Task DoProcessing(string processing, object sender)
        {
            // Kept so the "Details" choice in the general error alert can show the message of the
            // exception that was caught.
            Exception methodException = null;

            App.ShouldLogoutMethod();

            var dependency = DependencyService.Get<IWifiConnectivity>();
            // Without Wi-Fi no request is tried; the else branch at the end only dismisses the
            // indicator and sets NoConnection.
            if(dependency.IsWifiConnected() == true)
            {
                inboxViewModel.NoConnection = false;

                // With no account model, nothing below runs and no alert is shown.
                if(App.AccountModel != null)
                {
                    // 0 means success, or a lost connection that is handled inside its catch; 1, 2
                    // and 3 pick the alerts in the switch after the try, so the awaited alerts run
                    // outside the catch blocks.
                    int failFlag = 0;

                    try
                    {
                        //create toolbar item objects to add or delete based on permissions
                        var refreshItem = new ToolbarItem
                        {
                            IconImageSource = "refresh_white.png",
                        };
                        // Both items are new on every call, so any item already in the toolbar
                        // comes from an earlier call; EnableIcon swaps the old delete-all item for
                        // this one, so setting IsEnabled reaches the item on screen.
                        refreshItem.Clicked += Inbox_Refresh_Clicked;

                        var deleteAllMessagesItem = new ToolbarItem
                        {
                            IconImageSource = "light_edit_trash.png"
                        };
                        deleteAllMessagesItem.Clicked += DeleteAllMessages;

                        // The system version read as a version, whatever the phone's number
                        // format: "21.2.0" is 21.2.0, and "21.10.0" is later than it.
                        var versionId = new Version(Settings.SystemVersion);

                        // If Settings.SystemVersion is null or malformed, the Version constructor
                        // above throws, and the general catch reports it as flag 3 before any
                        // branch runs.
                        if(processing == "OnAppearing")
                        {
                            // The personification status is fetched before the messages, and
                            // App.AccountModel is replaced with the model the view model returns.
                            App.ActivityIndicator.Show("Retrieving Messages");

                            //get the updated personification status for this person for the processor type for the function selection
                            //this will allow them to select their personif status on the DB side
                            App.AccountModel = await inboxViewModel.GetPersStatus(App.AccountModel);

                            int genMessageTotal = await inboxViewModel.GetMessages();
                            // The refresh item is added only when the toolbar is empty, so
                            // repeated appearances do not stack refresh icons; it then sits after
                            // whatever EnableIcon puts at index 0.
                            if(ToolbarItems.Count < 1)
                            {
                                ToolbarItems.Add(refreshItem);
                            }
                            // GetMessages returns the message count; zero shows the empty label
                            // and disables the delete-all icon.
                            if(genMessageTotal == 0)
                            {
                                No_Msg_Label.IsVisible = true;
                                EnableIcon(false, deleteAllMessagesItem, versionId);
                            }
                            else
                            {
                                No_Msg_Label.IsVisible = false;
                                EnableIcon(true, deleteAllMessagesItem, versionId);
                            }
                        }

                        // Same work as on appearing, but the refresh item is not added, since this
                        // branch is reached from that item's Clicked handler.
                        if(processing == "Refresh")
                        {
                            App.ActivityIndicator.Show("Retrieving Messages");

                            //get the updated personification status for this person for the processor type for the function selection
                            //this will allow them to select their personif status on the DB side
                            App.AccountModel = await inboxViewModel.GetPersStatus(App.AccountModel);
                            
                            int genMessageTotal = await inboxViewModel.GetMessages();
                            if(genMessageTotal == 0)
                            {
                                No_Msg_Label.IsVisible = true;
                                EnableIcon(false, deleteAllMessagesItem, versionId);
                            }
                            else
                            {
                                No_Msg_Label.IsVisible = false;
                                EnableIcon(true, deleteAllMessagesItem, versionId);
                            }
                            
                        }

                        if(processing == "OnReply")
                        {
                                // A sender that is not a MenuItem throws InvalidCastException,
                                // which lands in the general catch as flag 3.
                                MessageDto message = ((MenuItem)sender).CommandParameter as MessageDto;
                                await Navigation.PushAsync(new MessageReply(message));
                        }

                        if(processing == "OnDelete")
                        {
                            // DisplayAlert returns true for the accept button, here "Yes"; "No"
                            // skips the delete.
                            bool answer = await DisplayAlert("Delete?", "", "Yes", "No");
                            if(answer == true)
                            {
                                App.ActivityIndicator.Show("Deleting Message");

                                MessageDto message = ((MenuItem)sender).CommandParameter as MessageDto;

                                // Deletes by message and person number, then reloads, so the label
                                // and icons match the count GetMessages returns after the delete.
                                await inboxViewModel.DeleteMessage(message.MsgNbr, message.PersNbr);


                                int genMessageTotal = await inboxViewModel.GetMessages();
                                if(genMessageTotal == 0)
                                {
                                    No_Msg_Label.IsVisible = true;
                                    EnableIcon(false, deleteAllMessagesItem, versionId);
                                }
                                else
                                {
                                    No_Msg_Label.IsVisible = false;
                                    EnableIcon(true, deleteAllMessagesItem, versionId);
                                }

                                App.ActivityIndicator.Dismiss();

                                
                            }

                        }

                        if(processing == "DeleteAllItem")
                        {
                            bool answer = await DisplayAlert("Alert", "Are you sure you want to delete all messages?", "Yes", "No");
                           
                            if(answer == true)
                            {
                                App.ActivityIndicator.Show("Deleting Message");
                                // -1 for both numbers is what this branch sends after the
                                // delete-all confirmation; the list is then reloaded as with a
                                // single delete.
                                await inboxViewModel.DeleteMessage(-1, -1);

                                int genMessageTotal = await inboxViewModel.GetMessages();
                                if(genMessageTotal == 0)
                                {
                                    No_Msg_Label.IsVisible = true;
                                    EnableIcon(false, deleteAllMessagesItem, versionId);
                                } 
                                else
                                {
                                    No_Msg_Label.IsVisible = false;
                                    EnableIcon(true, deleteAllMessagesItem, versionId);
                                }
                                

                                App.ActivityIndicator.Dismiss();
                            }
                        }
                       
                    }

                    catch (UnauthorizedException ex)
                    {
                        methodException = ex;
                        failFlag = 1;
                    }
                    catch (NoWifiConnectionException)
                    {
                        // The connection dropped during a request: the flag stays 0, so no alert
                        // follows, only the no-connection state.
                        App.ActivityIndicator.Dismiss();
                        inboxViewModel.NoConnection = true;
                    }
                    catch (TimeoutException tex){

                        methodException = tex; 
                        failFlag = 2;
                    }
                    catch (Exception ex)
                    {
                        methodException = ex;
                        failFlag = 3;
                    }

                    switch(failFlag)
                    {
                        case 1: //if the REST request came back 401
                            App.ActivityIndicator.Dismiss();
                            await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                            // App's account, master page and home are cleared, and the login page
                            // replaces the whole main page, which drops the navigation stack
                            // holding this page.
                            App.AccountModel = null;
                            App.masterPage = null;
                            App.home = null;
                            Application.Current.MainPage = new LoginPage(Settings.SystemVersion);
                            break;
                        case 2:
                            App.ActivityIndicator.Dismiss();
                            await DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
                            break;
                        case 3:
                            App.ActivityIndicator.Dismiss();
                            // DisplayAlert returns false for the cancel button, here "Details",
                            // and only that choice shows the exception message.
                            var messageActionSheet = await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details");

                            if(messageActionSheet == false)
                            {
                                await DisplayAlert("Error Details", methodException.Message, "OK");
                            }
                            break;
                        default:
                            break;
                    }

                }
            }

            else
            {
                // No Wi-Fi at all: no toolbar items are built and the account is not checked.
                App.ActivityIndicator.Dismiss();
                inboxViewModel.NoConnection = true;
            }
        }

        /// <summary>
        /// Runs each time the page becomes visible, so returning from MessageReply reloads the
        /// list.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await DoProcessing("OnAppearing", null);
        }

        /// <summary>
        /// These handlers are async void to fit the event signature; each only forwards its action
        /// name and sender to DoProcessing.
        /// </summary>
        public async void Inbox_Refresh_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Refresh", sender);
        }

        public async void OnReply(object sender, EventArgs e)
        {
            await DoProcessing("OnReply", sender);
        }

        public async void OnDelete(object sender, EventArgs e)
        {
            await DoProcessing("OnDelete", sender);
        }

        public async void DeleteAllMessages(object sender, EventArgs e)
        {
            await DoProcessing("DeleteAllItem", sender);
        }

        /// <summary>
        /// Method to enable or disable the delete all toolbar icon when the system version is 21.2 or later.
        /// </summary>
        /// <param name="isEnabled"></param>
        /// <param name="item"></param>
        /// <param name="versionNbr"></param>
        public void EnableIcon(bool isEnabled, ToolbarItem item, Version versionNbr)
        {
            // 21.2 itself and every later version, such as 21.10, show the icon.
            if(versionNbr >= new Version(21, 2))
            {
                // Below 21.2, for example 21.1.5, nothing here runs and the toolbar keeps only the
                // refresh item. Index 0 is the delete-all slot: on first appearance with 3
                // messages, the toolbar is [refresh], count 1, so the item is inserted to give
                // [delete-all, refresh].
                if(isEnabled == true) 
                {
                    if(ToolbarItems.Count < 2)
                    {
                        ToolbarItems.Insert(0, item);
                    }
                    else if (ToolbarItems.Count > 2)
                    {
                        ToolbarItems.RemoveAt(0);
                    }
                    else if (ToolbarItems.Count == 2)
                    {
                        // With two items, the delete-all item from an earlier call is swapped for
                        // this call's item, so the IsEnabled assignment below reaches the item on
                        // screen.
                        ToolbarItems.RemoveAt(0);
                        ToolbarItems.Insert(0, item);
                    }
                    item.IsEnabled = true;
                }
                else 
                {

                    // With no messages the icon stays in place but disabled rather than removed;
                    // for example, refreshing [delete-all, refresh] with zero messages swaps in
                    // the new item and disables it.
                    if(ToolbarItems.Count > 2)
                    {
                        ToolbarItems.RemoveAt(0);
                    }
                    else if (ToolbarItems.Count == 2)
                    {
                        ToolbarItems.RemoveAt(0);
                        ToolbarItems.Insert(0, item);
                    }
                    else
                    {
                        // With fewer than two items, such as only refresh, a disabled delete-all
                        // item is inserted in front.
                        ToolbarItems.Insert(0, item);
                    }

                    item.IsEnabled = false;
                }
            }
        }
    }

}
