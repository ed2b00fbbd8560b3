/*
 * Lets the user change the clean type and priority of one bed's turnover job through a chain of
 * pickers. Every step goes through DoProcessing with a step name. Appearing loads the units.
 * Choosing a unit loads its beds. Choosing a bed loads the clean lists with the job's current
 * values selected. Choosing in the clean pickers enables Submit, and Save or Cancel returns to
 * JobList. DoProcessing checks Wi-Fi and the account, calls DataService behind the activity
 * indicator, and turns failures into alerts or a forced return to LoginPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrileBex.Common.Dependencies;
using BrileBex.Common.Exceptions;
using BrileBex.Common.Helpers;
using BrileBex.Common.Models;
using BrileBex.ViewModels;
using Cylavia.CC.EMF.Framework.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    /// <summary>
    /// Changes the clean type and priority of a bed's turnover job: pick the unit and the bed, the
    /// job's current clean type and priority come up chosen, change them and submit.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateBTOJob : ContentPage
    {
        /// <summary>
        /// This is the BindingContext, so XAML bindings read its NoConnection flag. It also
        /// supplies DataService for every call.
        /// </summary>
        private ViewModelBase viewModel;

        public UpdateBTOJob()
        {
            InitializeComponent();
            viewModel = new ViewModelBase { DataService = App.DataService };
            BindingContext = viewModel;
        }

        /// <summary>
        /// "OnAppearing" loads the units, "Unit" the beds of unit nbr, "Bed" the clean types and
        /// priorities with those of bed nbr's job chosen. "Save" and "Cancel" do not read nbr.
        /// </summary>
        protected async Task DoProcessing(string processing, long nbr)
        {
            // Holds the caught exception so the Details alert in case 3 can show its message.
            Exception exp = null;
            // Runs before every step, including Cancel, and before the Wi-Fi check.
            App.ShouldLogoutMethod();

            if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
            {
                viewModel.NoConnection = false;
                // With no account, the step does nothing at all: there is no call, no alert and no
                // change to the indicator.
                if (App.AccountModel != null)
                {
                    // 1 = unauthorized, 2 = timeout, 3 = error
                    int nResult = 0;
                    try
                    {
                        switch (processing)
                        {
                            case "OnAppearing":
                                App.ActivityIndicator.Show();
                                // The same service call serves both levels. With Int64.MinValue
                                // only UnitList is read. In the "Unit" step a unit's OrgNbr is
                                // passed instead, and only BedList is read.
                                var units = await viewModel.DataService.GetBtoRequestDetails(App.AccountModel, Int64.MinValue);
                                Select_Unit.ItemsSource = new List<UnitDto>(units.UnitList);
                                Select_Unit.ItemDisplayBinding = new Binding("UnitName");
                                App.ActivityIndicator.Dismiss();
                                break;

                            case "Unit":
                                App.ActivityIndicator.Show();
                                var beds = await viewModel.DataService.GetBtoRequestDetails(App.AccountModel, nbr);
                                Select_Room.ItemsSource = new List<BedDto>(beds.BedList);
                                Select_Room.ItemDisplayBinding = new Binding("BedDisplayId");
                                // An empty list locks the bed picker. For example, a Count of 0
                                // gives IsEnabled false, a LightGray background and the title "No
                                // Qualifying Beds".
                                Select_Room.IsEnabled = beds.BedList.Count > 0;
                                Select_Room.BackgroundColor = Select_Room.IsEnabled ? Color.White : Color.LightGray;
                                Select_Room.Title = Select_Room.IsEnabled ? "Select Room/Bed" : "No Qualifying Beds";
                                App.ActivityIndicator.Dismiss();
                                break;

                            case "Bed":
                                App.ActivityIndicator.Show();
                                var clean = await viewModel.DataService.BTOGetCleanTypeCleanPriority(App.AccountModel, nbr);
                                // Unlocks the clean pickers that Select_Unit_SelectedIndexChanged
                                // locked.
                                Select_Clean_Type.IsEnabled = Select_Clean_Priority.IsEnabled = true;
                                Select_Clean_Type.BackgroundColor = Select_Clean_Priority.BackgroundColor = Color.White;
                                Select_Clean_Type.ItemsSource = new List<CleanTypeDto>(clean.CleanTypeList);
                                Select_Clean_Type.ItemDisplayBinding = new Binding("Descript");
                                // The current value is matched by its code. If no entry has
                                // CurrentCleanTypeCd, SelectedItem is null, and Submit stays off
                                // until the user picks one.
                                Select_Clean_Type.SelectedItem = clean.CleanTypeList.FirstOrDefault(t => t.CleanTypCd == clean.CurrentCleanTypeCd);
                                Select_Clean_Priority.ItemsSource = new List<CleanPriorityDto>(clean.CleanPriorityList);
                                Select_Clean_Priority.ItemDisplayBinding = new Binding("Descript");
                                Select_Clean_Priority.SelectedItem = clean.CleanPriorityList.FirstOrDefault(p => p.CleanPriorityCd == clean.CurrentCleanPriorityCd);
                                App.ActivityIndicator.Dismiss();
                                break;

                            case "Save":
                                App.ActivityIndicator.Show();
                                // Submit is enabled only when a bed, a type and a priority are
                                // chosen. If any of them is null, the next call throws and the
                                // general catch reports it as case 3.
                                var room = Select_Room.SelectedItem as BedDto;
                                var cleanType = Select_Clean_Type.SelectedItem as CleanTypeDto;
                                var cleanPriority = Select_Clean_Priority.SelectedItem as CleanPriorityDto;

                                var updated = await viewModel.DataService.UpdateCleanPriority(App.AccountModel, room.LocnNbr, cleanType.CleanTypCd, cleanPriority.CleanPriorityCd);

                                // The indicator is dismissed before the result alert so it does
                                // not stay over the dialog.
                                App.ActivityIndicator.Dismiss();

                                if (updated)
                                {
                                    await DisplayAlert("Success", Constants.BTO_JOB_UPDATED, "OK");
                                }
                                else
                                {
                                    await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK");
                                }

                                // The page returns to JobList after both the success alert and the
                                // failure alert.
                                App.home.Detail = new NavigationPage(new JobList());
                                break;

                            case "Cancel":
                                // Cancel makes no service call, but it still runs only when Wi-Fi
                                // is up and an account is set.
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
                    // Each case dismisses the indicator, because the step that threw left it
                    // showing.
                    switch (nResult)
                    {
                        case 1:
                            App.ActivityIndicator.Dismiss();
                            await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                            // Ends the session: it clears the account and the navigation pages,
                            // then replaces the whole app with LoginPage.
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
                            // DisplayAlert returns true for "OK" and false for "Details", so only
                            // the Details choice shows the exception's message.
                            if (!await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details"))
                            {
                                await DisplayAlert("Error Details", exp.Message, "OK");
                            }
                            break;
                    }
                }
            }
            else
            {
                App.ActivityIndicator.Dismiss();
                viewModel.NoConnection = true;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Int64.MinValue is the value the "OnAppearing" step passes on to request the unit
            // list.
            await DoProcessing("OnAppearing", Int64.MinValue);
        }

        private async void Save_Button_Clicked(object sender, EventArgs e)
        {
            // The 0 is not read by the "Save" step.
            await DoProcessing("Save", 0);
        }

        private async void Cancel_Button_Clicked(object sender, EventArgs e)
        {
            await DoProcessing("Cancel", 0);
        }

        private async void Select_Unit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Another unit locks the clean pickers and Submit until one of its beds is chosen.
            Select_Clean_Type.IsEnabled = Select_Clean_Priority.IsEnabled = Save_Button.IsEnabled = false;
            Select_Clean_Type.BackgroundColor = Select_Clean_Priority.BackgroundColor = Color.LightGray;
            // This is the same colour Select_Clean_SelectedIndexChanged uses for a disabled
            // Submit.
            Save_Button.BackgroundColor = Color.FromHex("#acc2c4");
            // The null check skips loading when no unit is selected.
            if (Select_Unit.SelectedItem != null)
            {
                await DoProcessing("Unit", (Select_Unit.SelectedItem as UnitDto).OrgNbr);
            }
        }

        private async void Select_Room_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Select_Room.SelectedItem != null)
            {
                // Selecting a bed does not itself change Submit. Submit follows the clean pickers
                // once the "Bed" step fills and selects them.
                await DoProcessing("Bed", (Select_Room.SelectedItem as BedDto).LocnNbr);
            }
        }

        /// <summary>
        /// Submit is on only while a bed's job has both a clean type and a priority chosen.
        /// </summary>
        private void Select_Clean_SelectedIndexChanged(object sender, EventArgs e)
        {
            // IsEnabled is part of the test so that clean choices left over from a previous unit
            // cannot turn Submit on. For example, after a unit change the type picker is disabled,
            // so Submit stays off even if both old items are still selected.
            Save_Button.IsEnabled = Select_Clean_Type.IsEnabled && Select_Clean_Type.SelectedItem != null && Select_Clean_Priority.SelectedItem != null;
            Save_Button.BackgroundColor = Color.FromHex(Save_Button.IsEnabled ? "#136e77" : "#acc2c4");
        }
    }
}
