using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrileBex.ViewModels;
using System.ServiceModel;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;
using BrileBex.Common;
using BrileBex.Common.Helpers;
using Acr.UserDialogs;
using MobileEntity = BrileBex.Common.Entities.Mobile;
using ZXing.Common;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JobList : ContentPage
	{
        public JobList ()
		{
			InitializeComponent ();
            // The inpatient hotel and bed views show only when the location is neither a TXS job
            // location nor a bio-materials type.
            if (!APFMBAppContext.CurrentLocationIsTXSJobLocation && !APFMBAppContext.CurrentLocationIsBioMaterialsType)
            {
                IHotel.IsVisible = true;
                Bed.IsVisible = true;
            }
            else
            {
                IHotel.IsVisible = false;
                Bed.IsVisible = false;
            }
            // Icon use and the normal service icon come from the job management settings when the
            // page is built; OnAppearing may swap the icon per location type.
            BindingContext = new JobListViewModel(Navigation)
            {
                IsUseIconEnabled = APFMBAppContext.JobManagementSettingInfo.IsClean_Use_Icon,
                ServiceIcon = APFMBAppContext.JobManagementSettingInfo.Clean_Type_Normal_Icon_Name
            };
        
        }

        /// <summary>
        /// Builds one bed tile: a grey frame whose visibility follows IsUseIconEnabled, holding a
        /// grid with 2-unit black lines as borders and dividers.
        /// </summary>
        private DataTemplate CreateBedTileTemplate()
        {
            return new DataTemplate(() =>
            {
                var BedTileStack = new StackLayout
                {
                    BackgroundColor = Color.FromRgb(227, 227, 227),
                    Margin = new Thickness(4, 4, 4, 4)
                };
                BedTileStack.SetBinding(VisualElement.IsVisibleProperty, "IsUseIconEnabled");

                // Columns: 0 border (2), 1 and 2 text (2* each), 3 divider (2), 4 clean type icon
                // (*), 5 divider (2), 6 priority flag (*). With 500 units left after the 6 fixed
                // units, columns 1 and 2 get 166.7 each and columns 4 and 6 get 83.3 each. Rows: 0
                // top line (2), 1 location, 2 status and timer, 3 bottom line (2).
                var tileGrid = new Grid { Margin = new Thickness(20, 10, 20, 10) };
                tileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });
                tileGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                tileGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                tileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var topLine = new Label { BackgroundColor = Color.Black };
                Grid.SetRow(topLine, 0);
                Grid.SetColumnSpan(topLine, 6);
                tileGrid.Children.Add(topLine);

                var leftLine = new Label { BackgroundColor = Color.Black };
                Grid.SetColumn(leftLine, 0);
                Grid.SetRowSpan(leftLine, 4);
                tileGrid.Children.Add(leftLine);

                var middleLine = new Label { BackgroundColor = Color.Black };
                Grid.SetColumn(middleLine, 3);
                Grid.SetRowSpan(middleLine, 4);
                tileGrid.Children.Add(middleLine);

                var rightLine = new Label { BackgroundColor = Color.Black };
                Grid.SetColumn(rightLine, 5);
                Grid.SetRowSpan(rightLine, 4);
                tileGrid.Children.Add(rightLine);

                var BTOLocation1 = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(BTOLocation1, 1);
                Grid.SetRow(BTOLocation1, 1);
                // The location spans both text columns; status and timer split them below it.
                Grid.SetColumnSpan(BTOLocation1, 2);
                BTOLocation1.SetBinding(Label.TextProperty, "BtoLocation");
                BTOLocation1.SetBinding(Label.TextColorProperty, "BedTileTextColor");
                BTOLocation1.SetBinding(VisualElement.BackgroundColorProperty, "BedTileColor");
                tileGrid.Children.Add(BTOLocation1);

                var StatusCd = new Label
                {
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                Grid.SetColumn(StatusCd, 1);
                Grid.SetRow(StatusCd, 2);
                StatusCd.SetBinding(Label.TextProperty, "WkflowStatCd");
                tileGrid.Children.Add(StatusCd);

                var BedInfoCleanTimer = new Label
                {
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End
                };
                Grid.SetColumn(BedInfoCleanTimer, 2);
                Grid.SetRow(BedInfoCleanTimer, 2);
                BedInfoCleanTimer.SetBinding(Label.TextProperty, "BedInfoCleanTimer");
                tileGrid.Children.Add(BedInfoCleanTimer);

                var CleanType = new Image
                {
                    IsVisible = true,
                    VerticalOptions = LayoutOptions.Fill
                };
                Grid.SetColumn(CleanType, 4);
                // Both icons span the two content rows so they sit beside all the text.
                Grid.SetRowSpan(CleanType, 2);
                Grid.SetRow(CleanType, 1);
                CleanType.SetBinding(Image.SourceProperty, "TheCleanTypeImage");
                tileGrid.Children.Add(CleanType);

                var HighPriority1 = new Image
                {
                    Source = ImageSource.FromFile("flag_important.png"),
                    VerticalOptions = LayoutOptions.Fill
                };
                Grid.SetColumn(HighPriority1, 6);
                Grid.SetRowSpan(HighPriority1, 2);
                Grid.SetRow(HighPriority1, 1);
                // The flag image is fixed; only its visibility follows the priority.
                HighPriority1.SetBinding(VisualElement.IsVisibleProperty, "IsHighOrStatPriority");
                tileGrid.Children.Add(HighPriority1);

                var bottomLine = new Label { BackgroundColor = Color.Black };
                Grid.SetRow(bottomLine, 3);
                Grid.SetColumnSpan(bottomLine, 6);
                tileGrid.Children.Add(bottomLine);

                BedTileStack.Children.Add(tileGrid);

                return new ViewCell { View = BedTileStack };
            });
        }

        async void OnButtonClicked(object sender, EventArgs args)
        {
            try
            {
                // A CK job location skips the camera permission check below and opens the scanner
                // straight away; the method always returns once the scan branch ends.
                if(((JobListViewModel)this.BindingContext).IsCKJobLocation)
                {  
                    var scanner = new ZXing.Mobile.MobileBarcodeScanner();
                    scanner.UseCustomOverlay = true;
                    ZXing.Mobile.MobileBarcodeScanningOptions options = new ZXing.Mobile.MobileBarcodeScanningOptions()
                    {
                        PossibleFormats = new System.Collections.Generic.List<ZXing.BarcodeFormat>()
                        {
                           ZXing.BarcodeFormat.CODE_128,ZXing.BarcodeFormat.EAN_8, ZXing.BarcodeFormat.CODE_39,ZXing.BarcodeFormat.CODE_93, ZXing.BarcodeFormat.UPC_A, ZXing.BarcodeFormat.EAN_13, ZXing.BarcodeFormat.QR_CODE
                        },
                        TryHarder = true
                    };
                    var result = await scanner.Scan(options);
                    if (result != null)
                    {
                        // An empty text is treated like a cancelled scan (null result) and gets
                        // the same failure alert.
                        if (result.Text != "")
                        {
                            ((JobListViewModel)this.BindingContext).ScanResult = result.Text;
                            ((JobListViewModel)this.BindingContext).ScanResultFormat = result.BarcodeFormat;                     
                            ((JobListViewModel)this.BindingContext).HasInitialized = false;
                            ((JobListViewModel)this.BindingContext).SearchJobCK();
                            ((JobListViewModel)this.BindingContext).LoadItemInTray();
                            ((JobListViewModel)this.BindingContext).LoadMessageData();
                        }
                        else
                        {
                            UserDialogs.Instance.Alert("", APFMBAppContext.Dictionary["BarCodeScanFailToLogin"], APFMBAppContext.Dictionary["Global_Close"]);
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.Alert("", APFMBAppContext.Dictionary["BarCodeScanFailToLogin"], APFMBAppContext.Dictionary["Global_Close"]);
                    }
                    return;
                }
                // Outside a CK job location only the permission is checked here; when it is not
                // granted a message is shown and nothing more happens.
                var cameraStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>();
                if (cameraStatus != Xamarin.Essentials.PermissionStatus.Granted)
                {

                    UserDialogs.Instance.AlertAsync(APFMBAppContext.Dictionary["Settings_Close_Camera_Permission_Msg"], "", APFMBAppContext.Dictionary["Setting_And_Common_Setting_Close"]);
                    return;
                }
            }
            catch (FaultException<ServiceRefCommon.InvalidSession> ex)
            {
                await UserDialogs.Instance.AlertAsync(ex.Detail.ToString(), "", APFMBAppContext.Dictionary[Constant.Global_OK]);
                await Navigation.PopToRootAsync();
                return;

            }
        }

        /// <summary>
        /// Keeps the rectangle square by setting its height to its current width on each size
        /// change.
        /// </summary>
        private void Rectangle_SizeChanged(object sender, EventArgs e)
        {
            Rectangle theRectangle = (Rectangle)sender;
            theRectangle.HeightRequest = theRectangle.Width;
        }

        protected override async void OnAppearing()
        {
            
            base.OnAppearing();
            
            // The toolbar holds a different first item for the two layouts, so the same visibility
            // test as the constructor picks which item to enable or clear; the two checks must
            // stay in step or the wrong item is changed.
            var item = (!APFMBAppContext.CurrentLocationIsTXSJobLocation && !APFMBAppContext.CurrentLocationIsBioMaterialsType) ? this.ToolbarItems[0] : this.ToolbarItems[1];
            
            
            // With location scanning on, inpatient ("I") and bio-materials locations load their
            // jobs here and disable the report item; "T" and bio-materials locations without
            // scanning also disable it; any other location enables it with its localized text.
            if (APFMBAppContext.SettingInfo.IsScanLocation && (APFMBAppContext.CurrentLocationType == "I" || APFMBAppContext.CurrentLocationIsBioMaterialsType))
            {
                if (APFMBAppContext.CurrentLocationIsBioMaterialsType)
                {
                    ((JobListViewModel)this.BindingContext).ServiceIcon = APFMBAppContext.JobManagementSettingInfo.Clean_Type_Normal_TXS_Icon_Name;
                    var indicator = UserDialogs.Instance.Loading(APFMBAppContext.Dictionary["Global_Please_Wait"], null, null, true, MaskType.Black);
                    ((JobListViewModel)this.BindingContext).CandidateBToLocationListSI = null;
                    ((JobListViewModel)this.BindingContext).CommandCandidateSelectedBedToLocationInfo(APFMBAppContext.CurrentRecLocationID.ToString());
                    indicator.Hide();
                }
                else
                {
                    ((JobListViewModel)this.BindingContext).ServiceIcon = APFMBAppContext.JobManagementSettingInfo.Clean_Type_Normal_Icon_Name;
                    var indicator = UserDialogs.Instance.Loading(APFMBAppContext.Dictionary["Global_Please_Wait"], null, null, true, MaskType.Black);
                    ((JobListViewModel)this.BindingContext).CommandSearjobCurrentIHotelInfo(APFMBAppContext.CurrentLocation);

                    
                }
                item.IsEnabled = false;
                item.Text = "";
            }
            else if (APFMBAppContext.CurrentLocationType == "T" || APFMBAppContext.CurrentLocationIsBioMaterialsType)
            {
                item.IsEnabled = false;
                item.Text = "";
            }
            else
            {
                item.IsEnabled = true;
                item.Text = APFMBAppContext.Dictionary["MenuService_ReportIssue"];
            }
            // A plain refresh runs only when no cook tray is open and this is not a CK location,
            // so an open tray is not reloaded over on return.
            if (((JobListViewModel)this.BindingContext).CurrentCookTrayViewModel == null && !((JobListViewModel)this.BindingContext).IsCKJobLocation)
                ((JobListViewModel)this.BindingContext).SearchJobForRefresh();


            // For CK locations, with no active container the current tray is queried; with a
            // container and nothing left to scan for child manifest items, the scan result is
            // cleared and the CK job page opens.
            if (((JobListViewModel)this.BindingContext).IsCKJobLocation)
            {
                if (((JobListViewModel)this.BindingContext).CurrentAssignedContainerCK == null)
                    ((JobListViewModel)this.BindingContext).QueryCurrentActiveTrayCK();
                else if (((JobListViewModel)this.BindingContext).NeedScannedForChildManifestItem.Count == 0)
                {
                    ((JobListViewModel)this.BindingContext).ScanResult = null;
                    ((JobListViewModel)this.BindingContext).GotoJobCKPage();
                }
            }

            var indicator1 = Acr.UserDialogs.UserDialogs.Instance.Loading("", null, null, true, Acr.UserDialogs.MaskType.Black);
            try
            {
                // Logging runs only when the main app launched is BrileBex; failures while
                // logging are swallowed so they never stop the page from appearing.
                if (APFMBAppContext.MainAppsLaunch == "BrileBex")
                {
                    APFMBAppContext.WriteLogForMobileComLog(APFMBAppContext.Dictionary["Global_Enter"] + " {" + this.GetType().Name + "}");
                }
            }
            catch (Exception ex)
            {
            }

            try
            {
                if (APFMBAppContext.MainAppsLaunch == "BrileBex")
                {
                    APFMBAppContext.WriteLogForMobileComLog("{" + this.GetType().Name + "}");
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // The loading mask opened above is hidden here whether or not the logging
                // succeeded.
                indicator1.Hide();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ((JobListViewModel)this.BindingContext).IsDataRefreshing = false;
            
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so this page can only be left
            // through its own navigation.
            return true;
        }

        private void ReportMsgBtn_Clicked(object sender, EventArgs e)
        {
            // The location id is read before the global location is reset, because the service
            // request page needs the current one.
            int CurrentRecLocationID = ((JobListViewModel)this.BindingContext).CurrentRecLocationID;
            // The global location is set to inpatient with id -1 before opening the service
            // request page.
            APFMBAppContext.CurrentLocationType = "I";
            APFMBAppContext.CurrentRecLocationID = -1;
            index_Label.IsVisible = false;
            mainImg_Image.IsVisible = false;
            Image_RemoveSubTitle.IsVisible = false;
            // The new view model gets this page and the same icon settings so its tiles match the
            // ones shown here.
            Navigation.PushAsync(new ServiceRequest() { BindingContext = new ServiceRequestViewModel(Navigation, this, CurrentRecLocationID) { IsUseIconEnabled = ((JobListViewModel)this.BindingContext).IsUseIconEnabled, ServiceIcon = ((JobListViewModel)this.BindingContext).ServiceIcon } });
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

    }
}
