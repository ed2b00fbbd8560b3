/*
 * Runs a page for raising a bed-cleaning request through four cascading pickers: unit, then
 * room/bed, then clean type, then clean priority. All loading, saving and cancelling go through
 * DoProcessing, which is keyed by a string and fills the pickers from the view model's lookup DTO.
 * Picking a unit locks the later pickers and Save, then reloads the room, type and priority lists
 * for that unit. Each later selection unlocks the next picker, and a priority unlocks Save.
 * Outline colors and the no-connection flag live on the view model, which is the page's binding
 * context.
 */
using System;
using System.Threading.Tasks;
using BrileBex.Common.Dependencies;
using BrileBex.Common.Exceptions;
using BrileBex.Common.Helpers;
using BrileBex.Common.Models;
using BrileBex.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestBedClean : ContentPage
    {
        /// <summary>
        /// Binding context for the page; the XAML reads the four outline colors and NoConnection
        /// from it, so setting them here changes the page.
        /// </summary>
        private RequestBedCleanViewModel viewModel;
        /// <summary>
        /// Holds the most recent lookup result and is replaced on each load; the pickers get copies
        /// of its lists, not the lists themselves.
        /// </summary>
        private BTORequestDto request;

        public RequestBedClean ()
        {
            InitializeComponent ();

            viewModel = new RequestBedCleanViewModel();

            // The Unfocused handlers are wired on every platform, not only iOS. Each selection
            // handler therefore runs again whenever its picker loses focus, and for the unit
            // picker that starts a fresh server load even if the unit did not change.
            Select_Clean_Priority.Unfocused += Select_Clean_Priority_OnUnfocused;
            Select_Clean_Type.Unfocused += Select_Clean_Type_OnUnfocused;
            Select_Room.Unfocused += Select_Room_OnUnfocused;
            Select_Unit.Unfocused += Select_Unit_OnUnfocused;

            // Focused forces index 0 on iOS only, so that a value is actually chosen when the user
            // opens an empty picker and closes it without scrolling; a choice already made stays.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Select_Clean_Priority.Focused += Select_Clean_Priority_OnFocused;
                Select_Clean_Type.Focused += Select_Clean_Type_OnFocused;
                Select_Room.Focused += Select_Room_OnFocused;
                Select_Unit.Focused += Select_Unit_OnFocused;
            }
            BindingContext = viewModel;
        }

        // Use this event handler for iOS, because 
        // selected index changed event doesn't fire with 0
        // index in iOS
        // https://forums.xamarin.com/discussion/comment/153940#Comment_153940
        private void Select_Unit_OnUnfocused(object sender, FocusEventArgs e)
        {
            Select_Unit_SelectedIndexChanged(sender, e);
        }

        // Use this event handler for iOS, because 
        // selected index changed event doesn't fire with 0
        // index in iOS
        // https://forums.xamarin.com/discussion/comment/153940#Comment_153940
        private void Select_Room_OnUnfocused(object sender, FocusEventArgs e)
        {
            Select_Room_SelectedIndexChanged(sender, e);
        }

        // Use this event handler for iOS, because 
        // selected index changed event doesn't fire with 0
        // index in iOS
        // https://forums.xamarin.com/discussion/comment/153940#Comment_153940
        private void Select_Clean_Type_OnUnfocused(object sender, FocusEventArgs e)
        {
            Select_Clean_Type_SelectedIndexChanged(sender, e);
        }

        // Use this event handler for iOS, because 
        // selected index changed event doesn't fire with 0
        // index in iOS
        // https://forums.xamarin.com/discussion/comment/153940#Comment_153940
        private void Select_Clean_Priority_OnUnfocused(object sender, FocusEventArgs e)
        {
            Select_Clean_Priority_SelectedIndexChanged(sender, e);
        }

        // On iOS, since the selected index changed event doesn't report properly
        // the initial index, force it ot index 0 when nothing is chosen yet.
        private void Select_Unit_OnFocused(object sender, FocusEventArgs e)
        {
            if (Select_Unit.SelectedIndex == -1)
                Select_Unit.SelectedIndex = 0;
        }

        // On iOS, since the selected index changed event doesn't report properly
        // the initial index, force it ot index 0 when nothing is chosen yet.
        private void Select_Room_OnFocused(object sender, FocusEventArgs e)
        {
            if (Select_Room.SelectedIndex == -1)
                Select_Room.SelectedIndex = 0;
        }

        // On iOS, since the selected index changed event doesn't report properly
        // the initial index, force it ot index 0 when nothing is chosen yet.
        private void Select_Clean_Type_OnFocused(object sender, FocusEventArgs e)
        {
            if (Select_Clean_Type.SelectedIndex == -1)
                Select_Clean_Type.SelectedIndex = 0;
        }

        // On iOS, since the selected index changed event doesn't report properly
        // the initial index, force it ot index 0 when nothing is chosen yet.
        private void Select_Clean_Priority_OnFocused(object sender, FocusEventArgs e)
        {
            if (Select_Clean_Priority.SelectedIndex == -1)
                Select_Clean_Priority.SelectedIndex = 0;
        }

        /// <summary>
        /// Single entry point for the page's work, switched on the processing string. For loads,
        /// unitNbr is the unit's OrgNbr, and Int64.MinValue marks the first load, before any unit
        /// is chosen. Save and Cancel pass 0, which they never read. Errors are turned into alerts
        /// here rather than thrown to the callers.
        /// </summary>
        protected async Task DoProcessing(string processing, long unitNbr)
        {
            Exception exp = null;
            App.ShouldLogoutMethod();

            // The Wi-Fi check comes before any server call; with no Wi-Fi nothing is loaded or
            // saved and only the NoConnection flag is raised.
            if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
            {
                viewModel.NoConnection = false;
                // With no account model, no case runs and no message is shown; the call does
                // nothing.
                if (App.AccountModel != null)
                {
                    // 1 = unauthorized, 2 = timeout, 3 = error
                    int nResult = 0;
                    try
                    {
                        switch (processing)
                        {
                            case "OnAppearing":
                            case "Select":

                                App.ActivityIndicator.Show();

                                request = await viewModel.GetBTOCleanPriorityDetails(unitNbr);

                                // The unit list is filled only on the first load. A reload after
                                // choosing a unit keeps the unit picker's items and current
                                // selection.
                                if (unitNbr == Int64.MinValue)
                                {
                                    Select_Unit.ItemsSource =
                                        new System.Collections.Generic.List<UnitDto>(request.UnitList);
                                    Select_Unit.ItemDisplayBinding = new Binding("UnitName");
                                }

                                // A null bed list leaves the room picker as it was, while an empty
                                // list disables it. For example, on the first load with no unit
                                // and zero beds the title reads "Select Room/Bed"; after choosing
                                // a unit that has zero beds it reads "No Qualifying Beds".
                                if (request.BedList != null)
                                {
                                    Select_Room.ItemsSource =
                                        new System.Collections.Generic.List<BedDto>(request.BedList);
                                    Select_Room.ItemDisplayBinding = new Binding("BedDisplayId");

                                    if (Select_Room.ItemsSource.Count == 0)
                                    {
                                        if (unitNbr != Int64.MinValue)
                                        {
                                            Select_Room.IsEnabled = false;
                                            Select_Room.BackgroundColor = Color.LightGray;
                                            Select_Room.Title = "No Qualifying Beds";
                                        }
                                        else
                                        {
                                            Select_Room.IsEnabled = false;
                                            Select_Room.BackgroundColor = Color.LightGray;
                                            Select_Room.Title = "Select Room/Bed";
                                        }
                                    }
                                    else
                                    {
                                        Select_Room.BackgroundColor = Color.White;
                                        Select_Room.Title = "Select Room/Bed";
                                        Select_Room.IsEnabled = true;
                                    }
                                }

                                // The clean type and priority lists are replaced on every load, so
                                // a unit change repopulates them. They stay disabled until a room
                                // and then a type are chosen.
                                Select_Clean_Type.ItemsSource =
                                    new System.Collections.Generic.
                                        List<CleanTypeDto>(request.CleanTypeList);
                                Select_Clean_Type.ItemDisplayBinding = new Binding("Descript");

                                Select_Clean_Priority.ItemsSource =
                                    new System.Collections.Generic.
                                        List<CleanPriorityDto>(request.CleanPriorityList);
                                Select_Clean_Priority.ItemDisplayBinding = new Binding("Descript");

                                // The indicator is dismissed here only when loading succeeds; if
                                // an exception skips this line, the error handling below dismisses
                                // it.
                                App.ActivityIndicator.Dismiss();
                                break;

                            case "Save":
                                var isValid = true;

                                // All four pickers are checked before stopping, so every missing
                                // choice is outlined in red at once rather than one at a time.
                                if (Select_Unit.SelectedItem == null)
                                {
                                    isValid = false;
                                    viewModel.UnitOutlineColor = Color.Red;
                                }

                                if (Select_Room.SelectedItem == null)
                                {
                                    isValid = false;
                                    viewModel.RoomOutlineColor = Color.Red;
                                }

                                if (Select_Clean_Type.SelectedItem == null)
                                {
                                    isValid = false;
                                    viewModel.CleanTypeOutlineColor = Color.Red;
                                }

                                if (Select_Clean_Priority.SelectedItem == null)
                                {
                                    isValid = false;
                                    viewModel.CleanPriorityOutlineColor = Color.Red;
                                }

                                if (!isValid)
                                {
                                    ErrorLabel.Text = "Please choose from the highlighted dropdown list(s).";
                                    ErrorLabel.IsVisible = true;
                                    break;
                                }

                                App.ActivityIndicator.Show();

                                // These as-casts are not null-checked; the validation above has
                                // already made sure each SelectedItem is set.
                                var room = Select_Room.SelectedItem as BedDto;
                                var clean = Select_Clean_Type.SelectedItem as CleanTypeDto;
                                var cleanPriority = Select_Clean_Priority.SelectedItem as CleanPriorityDto;

                                // Only the bed's location, clean type code and priority code are
                                // sent. The unit serves only to narrow the room list.
                                var result = await viewModel.CreateBtoRequest(room.LocnNbr, clean.CleanTypCd, cleanPriority.CleanPriorityCd);

                                App.ActivityIndicator.Dismiss();

                                // On success and on a returned error alike, the user sees an alert
                                // and is then sent to the job list.
                                if (!result.HasError)
                                {
                                    await DisplayAlert("Success", "BTO Job Successfully Created", "OK");
                                }
                                else
                                {
                                    await DisplayAlert("Error", result.Error, "OK");
                                }

                                App.home.Detail = new NavigationPage(new JobList());
                                break;
                            case "OnReply":
                                break;
                            case "Cancel":
                                App.home.Detail = new NavigationPage(new JobList());
                                break;
                        }
                    }
                    catch (UnauthorizedException e)
                    {
                        exp = e;
                        nResult = 1;
                    }
                    catch (NoWifiConnectionException)
                    {
                        // The indicator is dismissed here because this path never reaches the
                        // result switch with a nonzero code; the bound NoConnection flag is the
                        // only feedback the user gets.
                        App.ActivityIndicator.Dismiss();
                        viewModel.NoConnection = true;
                    }
                    catch (TimeoutException e)
                    {
                        exp = e;
                        nResult = 2;
                    }
                    catch (Exception e)
                    {
                        exp = e;
                        nResult = 3;
                    }
                    // Each case dismisses the indicator first, since the exception may have been
                    // thrown between a Show and its Dismiss.
                    switch (nResult)
                    {
                        case 1:
                            App.ActivityIndicator.Dismiss();
                            await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.",
                                "OK");
                            // The session globals are cleared before the login page replaces the
                            // whole app page, so nothing from the old session's navigation stays
                            // reachable.
                            App.AccountModel = null;
                            App.masterPage = null;
                            App.home = null;
                            Application.Current.MainPage = new LoginPage(Settings.SystemVersion);
                            break;
                        case 2:
                            App.ActivityIndicator.Dismiss();
                            await DisplayAlert("Timeout Error",
                                "Wi-Fi connection interrupted, please try again.", "OK");
                            break;
                        case 3:
                            App.ActivityIndicator.Dismiss();
                            // With both an accept and a cancel button, DisplayAlert returns true
                            // for "OK". So "OK" just returns, while "Details" shows the exception
                            // message in a second alert.
                            bool result = await DisplayAlert("Error",
                                "An error occured during processing, please refresh and try again.", "OK", "Details");
                            if (result == true)
                            {
                                return;
                            }
                            else
                            {
                                await DisplayAlert("Error Details", exp.Message, "OK");
                                return;
                            }
                    }
                }
            }
            else
            {
                // This is the same no-connection handling as in the catch above, but reached
                // without attempting any call.
                App.ActivityIndicator.Dismiss();
                viewModel.NoConnection = true;
            }
        }

        /// <summary>
        /// This is async void, so the outline reset below runs only after the load finishes. It
        /// runs each time the page appears, which reloads the unit list and room list from the
        /// start.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await DoProcessing("OnAppearing", Int64.MinValue);

            // Clears any red outlines left from an earlier failed Save. The XAML reads these
            // colors from the view model.
            viewModel.UnitOutlineColor = Color.Gainsboro;
            viewModel.RoomOutlineColor = Color.Gainsboro;
            viewModel.CleanTypeOutlineColor = Color.Gainsboro;
            viewModel.CleanPriorityOutlineColor = Color.Gainsboro;
        }

        private async void Save_Button_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Save", 0);
        }

        private async void Cancel_Button_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Cancel", 0);
        }

        /// <summary>
        /// A real selection first locks Save and the type and priority pickers and clears the error
        /// state, so the user must go through room, type and priority again before Save is enabled.
        /// It then reloads the dependent lists for the chosen unit.
        /// </summary>
        private async void Select_Unit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((Picker)sender).SelectedIndex != -1)
            {
                Save_Button.BackgroundColor = Color.FromHex("#acc2c4");
                Save_Button.IsEnabled = false;
                Select_Clean_Type.IsEnabled = false;
                Select_Clean_Priority.IsEnabled = false;
                Select_Clean_Type.BackgroundColor = Color.LightGray;
                Select_Clean_Priority.BackgroundColor = Color.LightGray;
                viewModel.UnitOutlineColor = Color.Gainsboro;
                viewModel.RoomOutlineColor = Color.Gainsboro;
                viewModel.CleanTypeOutlineColor = Color.Gainsboro;
                viewModel.CleanPriorityOutlineColor = Color.Gainsboro;
                ErrorLabel.IsVisible = false;
            }

            // The reload is keyed on SelectedItem rather than the index; when nothing is selected,
            // no load happens.
            if (Select_Unit.SelectedItem != null)
            {
                var unit = Select_Unit.SelectedItem as UnitDto;
                // OrgNbr is never Int64.MinValue here in practice, so this load leaves the unit
                // list alone and refreshes the room, type and priority lists.
                await DoProcessing("Select", unit.OrgNbr);
            }
        }

        /// <summary>
        /// Second step of the cascade: a room choice unlocks the clean type picker and clears the
        /// room's red outline.
        /// </summary>
        private void Select_Room_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((Picker)sender).SelectedIndex != -1)
            {
                Select_Clean_Type.IsEnabled = true;
                Select_Clean_Type.BackgroundColor = Color.White;
                viewModel.RoomOutlineColor = Color.Gainsboro;
                CheckForDone();
            }
        }

        /// <summary>
        /// Third step: a clean type choice unlocks the priority picker.
        /// </summary>
        private void Select_Clean_Type_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((Picker)sender).SelectedIndex != -1)
            {
                Select_Clean_Priority.IsEnabled = true;
                Select_Clean_Priority.BackgroundColor = Color.White;
                viewModel.CleanTypeOutlineColor = Color.Gainsboro;
                CheckForDone();
            }
        }

        /// <summary>
        /// Save is re-enabled only here. Save still checks all four pickers, because a unit change
        /// can leave this picker's earlier state behind.
        /// </summary>
        private void Select_Clean_Priority_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((Picker)sender).SelectedIndex != -1)
            {
                Save_Button.IsEnabled = true;
                Save_Button.BackgroundColor = Color.FromHex("#136e77");
                viewModel.CleanPriorityOutlineColor = Color.Gainsboro;
                CheckForDone();
            }
        }

        /// <summary>
        /// Only hides the error once all four pickers have a choice; the error label is shown only
        /// by the Save validation.
        /// </summary>
        private void CheckForDone()
        {
            if (Select_Unit.SelectedItem != null && 
                Select_Room.SelectedItem != null &&
                Select_Clean_Type.SelectedItem != null &&
                Select_Clean_Priority.SelectedItem != null)
            {
                ErrorLabel.IsVisible = false;
            }
        }
    }
}
