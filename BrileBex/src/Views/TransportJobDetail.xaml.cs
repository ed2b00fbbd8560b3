/*
 * Shows one transport job's details in a two-column grid bound to a view model, with buttons that
 * move the job to In Progress, Complete, Delay or Cancel. The constructor stores the job and binds
 * a new view model, and each appearance loads the details through DoProcessing. Every action goes
 * through DoProcessing with a command string, which checks Wi-Fi and the login first and turns
 * service exceptions into alerts or a return to the login page. Scan reads a barcode and compares
 * it with the patient's MRN or account number, then puts the job in progress, asking first when
 * they differ. It uses the ZXing camera on iOS and on non-Zebra devices, and the Zebra scanner
 * with MessagingCenter otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrileBex.Common.Dependencies;
using BrileBex.Common.Exceptions;
using BrileBex.Common.Helpers;
using BrileBex.Common.Models;
using BrileBex.Models;
using BrileBex.Converters;
using BrileBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace BrileBex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TransportJobDetail : ContentPage
	{
		/// <summary>
		/// Binding context for the whole page; it is also set as the binding context of the
		/// JobCancel and JobDelay pages pushed from here.
		/// </summary>
		TransportJobDetailViewModel jobDetailViewModel;

		/// <summary>
		/// Only its WkflowNbr, WkflowStatCd and PersNbr are read here, as keys for loading and
		/// status updates; the loaded details live in jobDetailViewModel.job.
		/// </summary>
		JobDto job;

		/// <summary>
		/// Rebuilt from the job's delay reasons each time Delay is chosen.
		/// </summary>
		public List<ReasonItem> reasonsList;

		/// <summary>
		/// Used only on the Zebra path: true from a successful StartBarcodeScan until the scan
		/// stops. It decides whether a Scan tap starts or cancels, and lets the barcode handler
		/// drop a barcode that arrives after a cancel.
		/// </summary>
		bool scanOn = false;

		Grid TransportJobDetailGrid;
		Label MOTLabel, MOTInformation, JobPropertiesForDisplayLabel, JobPropertiesForDisplayInformation;
		Label PersonnelListForDisplayLabel, PersonnelListForDisplayInformation;
		Image HighPriority;
		Button Scan, InProgress, Complete, Delay, Cancel;

		#region Constructors
		/// <summary>
		/// The controls and their bindings are built before BindingContext is set, and no data is
		/// loaded until OnAppearing.
		/// </summary>
		public TransportJobDetail(JobDto newJob)
		{
			InitializeComponent();

			job = newJob;

			jobDetailViewModel = new BrileBex.ViewModels.TransportJobDetailViewModel(App.DataService);

			BindingContext = jobDetailViewModel;
		}
		#endregion

		#region Layout
		/// <summary>
		/// Builds the page in code, with captions in the Auto column 0 and values in the Star
		/// column 1, one row per field across the 12 rows. Where a caption and its value bind
		/// IsVisible to the same property, the whole row hides together.
		/// </summary>
		private void InitializeComponent()
		{
			Resources = new ResourceDictionary();
			Resources.Add("cnvDateConverter", new DateConverter());
			Title = "Job Detail";

			TransportJobDetailGrid = new Grid
			{
				Margin = new Thickness(20, 10, 20, 5),
				RowSpacing = 0
			};
			for (int row = 0; row < 12; row++)
			{
				TransportJobDetailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			}
			TransportJobDetailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			TransportJobDetailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			AddToGrid(CreateCaption("Patient:", "PatientVisibilty"), 0, 0);
			AddToGrid(CreateValue("PatientName", "PatientVisibilty", true), 1, 0);

			AddToGrid(CreateCaption("MRN:", "MRNVisibility"), 0, 1);
			AddToGrid(CreateValue("MRN", "MRNVisibility", true), 1, 1);

			AddToGrid(CreateCaption("DOB:", "DOBVisibility"), 0, 2);
			AddToGrid(CreateValue("DateBirth", "DOBVisibility", false, (IValueConverter)Resources["cnvDateConverter"]), 1, 2);

			AddToGrid(CreateCaption("Request:", null), 0, 3);
			AddToGrid(CreateValue("TransportTypDesc", null, true), 1, 3);

			AddToGrid(CreateCaption("Status:", null), 0, 4);
			AddToGrid(CreateValue("StatusDescription", null, true), 1, 4);

			AddToGrid(CreateCaption("Type:", null), 0, 5);
			AddToGrid(CreateValue("TransportRequestTypDescript", null, false), 1, 5);

			AddToGrid(CreateCaption("From:", null), 0, 6);
			AddToGrid(CreateValue("FromLocn", null, true), 1, 6);

			AddToGrid(CreateCaption("To:", null), 0, 7);
			AddToGrid(CreateValue("ToLocn", null, true), 1, 7);

			MOTLabel = CreateCaption("MOT:", "MOTVisibility");
			AddToGrid(MOTLabel, 0, 8);
			MOTInformation = CreateValue("ModeOfTransportDescript", "MOTVisibility", true);
			AddToGrid(MOTInformation, 1, 8);

			AddToGrid(CreateCaption("Priority:", null), 0, 9);
			var priorityLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
			HighPriority = new Image { Source = "small_flag_important.png" };
			HighPriority.SetBinding(VisualElement.IsVisibleProperty, "IsHighOrStatPriority");
			priorityLayout.Children.Add(HighPriority);
			priorityLayout.Children.Add(CreateValue("PriorityDescription", null, true));
			AddToGrid(priorityLayout, 1, 9);

			JobPropertiesForDisplayLabel = CreateCaption("Properties:", "ProperitiesVisibility");
			AddToGrid(JobPropertiesForDisplayLabel, 0, 10);
			JobPropertiesForDisplayInformation = CreateValue("JobPropertiesForDisplay", "ProperitiesVisibility", true);
			AddToGrid(JobPropertiesForDisplayInformation, 1, 10);

			PersonnelListForDisplayLabel = CreateCaption("Personnel:", "PersonnelVisibility");
			PersonnelListForDisplayLabel.VerticalTextAlignment = TextAlignment.Start;
			AddToGrid(PersonnelListForDisplayLabel, 0, 11);
			PersonnelListForDisplayInformation = CreateValue("PersonnelListForDisplay", "PersonnelVisibility", true);
			AddToGrid(PersonnelListForDisplayInformation, 1, 11);

			var pageLayout = new StackLayout { BackgroundColor = Color.FromHex("#E3E3E3") };
			pageLayout.Children.Add(new NoConnection());
			pageLayout.Children.Add(TransportJobDetailGrid);
			pageLayout.Children.Add(new Label
			{
				BackgroundColor = Color.FromHex("#999999"),
				Margin = new Thickness(0),
				HeightRequest = 2
			});

			Scan = CreateActionButton("Scan", "Scan", Scan_Clicked, false);
			pageLayout.Children.Add(Scan);
			InProgress = CreateActionButton("In Progress", "InProgress", InProgress_Clicked, true);
			pageLayout.Children.Add(InProgress);
			Complete = CreateActionButton("Complete", "Complete", Complete_Clicked, true);
			pageLayout.Children.Add(Complete);
			Delay = CreateActionButton("Delay", "Delay", Delay_Clicked, true);
			pageLayout.Children.Add(Delay);
			Cancel = CreateActionButton("Cancel Job", "Cancel", Cancel_Clicked, true);
			pageLayout.Children.Add(Cancel);

			Content = new ContentView
			{
				Content = new ScrollView { Content = pageLayout }
			};
		}

		/// <summary>
		/// Takes the column first, then the row.
		/// </summary>
		private void AddToGrid(View view, int column, int row)
		{
			Grid.SetColumn(view, column);
			Grid.SetRow(view, row);
			TransportJobDetailGrid.Children.Add(view);
		}

		/// <summary>
		/// A null visibility path leaves the caption always visible.
		/// </summary>
		private static Label CreateCaption(string text, string visibilityPath)
		{
			var label = new Label
			{
				Text = text,
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.Black,
				FontSize = 16,
				VerticalTextAlignment = TextAlignment.Center
			};
			if (visibilityPath != null)
			{
				label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
			}
			return label;
		}

		/// <summary>
		/// The converter goes into the Text binding; only the DOB row passes one, the date
		/// converter from the page resources.
		/// </summary>
		private static Label CreateValue(string path, string visibilityPath, bool wordWrap, IValueConverter converter = null)
		{
			var label = new Label
			{
				TextColor = Color.Black,
				FontSize = 16,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetBinding(Label.TextProperty, new Binding(path, converter: converter));
			if (wordWrap)
			{
				label.LineBreakMode = LineBreakMode.WordWrap;
			}
			if (visibilityPath != null)
			{
				label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
			}
			return label;
		}

		/// <summary>
		/// Scan passes bindEnabled false, so it stays clickable as "Cancel Scan" while
		/// ButtonEnabled is false during a Zebra scan.
		/// </summary>
		private static Button CreateActionButton(string text, string visibilityPath, EventHandler clicked, bool bindEnabled)
		{
			var button = new Button
			{
				FontSize = 26,
				BackgroundColor = Color.FromHex("#136E77"),
				Margin = new Thickness(20, 0, 20, 0),
				Text = text,
				TextColor = Color.White,
				BorderColor = Color.Black,
				HeightRequest = 75
			};
			button.Clicked += clicked;
			button.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
			if (bindEnabled)
			{
				button.SetBinding(VisualElement.IsEnabledProperty, "ButtonEnabled");
			}
			return button;
		}
		#endregion

		/// <summary>
		/// Runs one page action, chosen by the processing string: "OnAppearing", "Cancel", "Delay",
		/// "Complete" or "InProgress". Any other string does nothing. The catch blocks dismiss the
		/// activity indicator because Complete and InProgress may have shown it.
		/// </summary>
		protected async Task DoProcessing(string processing)
		{
			#region go to login page if accountmodel is expired

				// Called before the Wi-Fi and account checks.
				App.ShouldLogoutMethod();

			#endregion

			if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
			{
				jobDetailViewModel.NoConnection = false;
				// With no account model, no action runs and no alert is shown.
				if (App.AccountModel != null)
				{
					try
					{
						if (processing == "OnAppearing")
						{
							NavigationPage.SetHasBackButton(this, true);
							NavigationPage.SetBackButtonTitle(this, "Back");
							#region buttons turned on
							jobDetailViewModel.ButtonEnabled = true;
							#endregion

							// When SetJobDetails returns false, the view model's job error is
							// shown and the page is popped.
							if (!await jobDetailViewModel.SetJobDetails(job.WkflowNbr, job.WkflowStatCd, job.PersNbr, TransportJobDetailGrid))
							{
								await DisplayAlert("Job Detail Alert", jobDetailViewModel.job.Error, "OK");
								await Navigation.PopAsync();
							}
						}
						else if (processing == "Cancel")
						{
							// Cancel reasons are passed as they are, while Delay first converts
							// its reasons into ReasonItem objects.
							JobCancel jobCancelPage = new JobCancel(jobDetailViewModel.job.WkflowNbr, jobDetailViewModel.job.CancelReasons);
							jobCancelPage.BindingContext = jobDetailViewModel;
							await Navigation.PushAsync(jobCancelPage);
						}
						else if (processing == "Delay")
						{
							reasonsList = new List<ReasonItem>();
							foreach (ReasonDto x in jobDetailViewModel.job.DelayReasons)
							{
								// Each ReasonDto's Descript becomes the item's Text and its
								// WkflowStatReasCd becomes its Value.
								reasonsList.Add(new ReasonItem { Text = x.Descript, Value = x.WkflowStatReasCd });
							}
							JobDelay jobDelayPage = new JobDelay(jobDetailViewModel.job.WkflowNbr, reasonsList);
							jobDelayPage.BindingContext = jobDetailViewModel;
							await Navigation.PushAsync(jobDelayPage);
						}
						else if (processing == "Complete")
						{
							App.ActivityIndicator.Show("Processing");

							// On failure, a previous status of "CMPL" means the job was already
							// completed elsewhere. Any other failure gets a generic alert whose
							// second button, "Details", makes DisplayAlert return false, and only
							// then is the error text shown.
							var result = await jobDetailViewModel.UpdateJobStatus("CMPL", job.PersNbr);

							if (!result.Succeeded)
							{
								if (result.PrevWkflowStatCd == "CMPL")
								{
									await DisplayAlert("Warning", "Job has been updated elsewhere, press OK to refresh job list", "OK");
								}
								else if (!await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details"))
								{
									await DisplayAlert("Error Details", result.Error, "OK");
								}
							}

							// The page is popped back whether or not the update succeeded.
							await Navigation.PopAsync();
							App.ActivityIndicator.Dismiss();
						}
						else if (processing == "InProgress")
						{
							App.ActivityIndicator.Show("Processing");

							var result = await jobDetailViewModel.UpdateJobStatus("IPRG", job.PersNbr);

							if (!result.Succeeded)
							{
								if (result.PrevWkflowStatCd == "CMPL")
								{
									await DisplayAlert("Warning", "Job has been completed elsewhere, press OK to refresh job list", "OK");
								}
								else if (!await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details"))
								{
									await DisplayAlert("Error Details", result.Error, "OK");
								}
							}

							await Navigation.PopAsync();
							App.ActivityIndicator.Dismiss();
						}
					}
					catch (UnauthorizedException)
					{
						App.ActivityIndicator.Dismiss();
						await DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");

						// Clears the session state, then replaces MainPage with the login page,
						// which drops this navigation stack.
						App.AccountModel = null;
						App.masterPage = null;
						App.home = null;

						Application.Current.MainPage = new LoginPage(Settings.SystemVersion);
					}
					catch (NoWifiConnectionException)
					{
						App.ActivityIndicator.Dismiss();
						jobDetailViewModel.NoConnection = true;
					}
					catch (TimeoutException)
					{
						App.ActivityIndicator.Dismiss();
						await DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
					}
					catch (Exception exp)
					{
						App.ActivityIndicator.Dismiss();
						if (!await DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details"))
						{
							await DisplayAlert("Error Details", exp.Message, "OK");
						}
					}
				}
			}
			else
			{
				// Without Wi-Fi, no action runs; only the NoConnection flag is raised.
				App.ActivityIndicator.Dismiss();
				jobDetailViewModel.NoConnection = true;
			}
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();

			await DoProcessing("OnAppearing");
		}

		protected async override void OnDisappearing()
		{
			base.OnDisappearing();
			// Stops the Zebra scanner when leaving the page, so it does not stay active after
			// navigation, and ends the scan as Cancel Scan does, so a barcode scanned on another
			// job's page is not taken for this job. The camera path needs no stop here because its
			// page is modal.
			if (scanOn)
			{
				await DependencyService.Get<IZebraBarcodeScan>().StopBarcodeScan();
				MessagingCenter.Unsubscribe<Page, string>(this, "ScanBarcode");
				Scan.Text = "Scan";
				scanOn = false;
				jobDetailViewModel.ButtonEnabled = true;
			}
		}

		/// <summary>
		/// Goes through PutInProgress, the same path the scan results use.
		/// </summary>
		void InProgress_Clicked(object sender, EventArgs e)
		{
			PutInProgress();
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

		/// <summary>
		/// async void, so callers such as the scan handlers return without waiting for the update.
		/// </summary>
		async void PutInProgress()
		{
			await DoProcessing("InProgress");
		}

		async void Scan_Clicked(object send, EventArgs e)
		{
			if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
			{
				jobDetailViewModel.NoConnection = false;
				//show/hide stuff on page
				if (Device.RuntimePlatform == "iOS" || DependencyService.Get<IFindDeviceType>().IsZebraDevice() == false)
				{
					// The camera path detaches the handler and disables the button so a second tap
					// cannot push a second scanner page. The cancel button or the scan result
					// re-attaches it, and so do the Visit Number and missing-configuration returns
					// below.
					Scan.Clicked -= Scan_Clicked;
					Scan.IsEnabled = false;
				}

				// matchField picks which patient value the barcode must equal; regex picks the
				// part of the barcode to compare.
				string matchField = await jobDetailViewModel.MatchBarcodeValue();
				string regex = await jobDetailViewModel.BarcodeRegularExpression();
				string valueToMatch;

				if (matchField == "MRN")
				{
					valueToMatch = jobDetailViewModel.MRN;
				}
				else if (matchField == "Account Number")
				{
					valueToMatch = jobDetailViewModel.AccountNbr;
				}
				else if (matchField == "Visit Number")
				{
					await DisplayAlert("Visit Number not supported", "Please use MRN", "OK");
					// Removing and then adding leaves exactly one handler, whether the camera path
					// detached it above or the Zebra path left it attached.
					Scan.Clicked -= Scan_Clicked;
					Scan.Clicked += Scan_Clicked;
					Scan.IsEnabled = true;
					return;
				}
				else
				{
					await DisplayAlert("Missing Configuration", "Please Enable System Option Matching", "OK");
					Scan.Clicked -= Scan_Clicked;
					Scan.Clicked += Scan_Clicked;
					Scan.IsEnabled = true;
					return;
				}

				if (Device.RuntimePlatform == "iOS" || DependencyService.Get<IFindDeviceType>().IsZebraDevice() == false)
				{
					ZXingScanner(valueToMatch, regex);
				}
				else
				{
					if (!scanOn)
					{
						try
						{
							// scanOn, the button text and ButtonEnabled change only after the
							// scanner has started.
							await DependencyService.Get<IZebraBarcodeScan>().StartBarcodeScan();
							scanOn = true;
							Scan.Text = "Cancel Scan";
							jobDetailViewModel.ButtonEnabled = false;

							// On the first barcode the handler unsubscribes itself and stops the
							// scanner, so each start yields one result.
							MessagingCenter.Subscribe<Page, string>(this, "ScanBarcode", (sender, arg) =>
							{
								MessagingCenter.Unsubscribe<Page, string>(this, "ScanBarcode");
								DependencyService.Get<IZebraBarcodeScan>().StopBarcodeScan();
								if (scanOn)
								{
									// Alerts and Scan.Text are UI work, so they run on the main
									// thread.
									Device.BeginInvokeOnMainThread(async () =>
									{
										try
										{
											// Regex.Match(...).ToString() is the text of the first
											// match, or "" when nothing matches. With regex "\d+"
											// and barcode "A0012345" it gives "0012345", which
											// must equal valueToMatch exactly, so "12345" would
											// not match. A malformed pattern throws and ends in
											// the Invalid Scan alert.
											if (Regex.Match(arg, regex).ToString() == valueToMatch)
											{
												PutInProgress();
											}
											else
											{
												if (await DisplayAlert("Cannot Match Patient", "Continue to put the Job in Progress?", "Yes", "No") == true)
												{
													PutInProgress();
												}
												else
												{
													// Declining restores the idle Scan state; the
													// scanner was already stopped above.
													jobDetailViewModel.ButtonEnabled = true;
													Scan.Text = "Scan";
													scanOn = false;
												}
											}
										}
										catch (Exception)
										{
											if (await DisplayAlert("Invalid Scan", "Please contact your system administrator. Continue to put the Job in Progress?", "Yes", "No") == true)
											{
												PutInProgress();
											}
											else
											{
												jobDetailViewModel.ButtonEnabled = true;
												Scan.Text = "Scan";
												scanOn = false;
											}
										}
									});
								}
							});
						}
						catch (Exception exp)
						{
							// A failed start leaves scanOn false and the button text unchanged.
							await DisplayAlert("Exception", exp.Message, "OK");
						}
					}
					else
					{
						try
						{
							await DependencyService.Get<IZebraBarcodeScan>().StopBarcodeScan();
							// The cancelled scan's barcode handler goes too, so the next scan has one.
							MessagingCenter.Unsubscribe<Page, string>(this, "ScanBarcode");
							Scan.Text = "Scan";
							scanOn = false;
							jobDetailViewModel.ButtonEnabled = true;

						}
						catch (Exception exp)
						{
							await DisplayAlert("Exception", exp.Message, "OK");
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
		/// Opens a modal ZXing scanner page with an overlay that holds a cancel button and a torch
		/// toggle. A result closes the page, restores the Scan button and runs the same matching as
		/// the Zebra path.
		/// </summary>
		async void ZXingScanner(string match, string regex)
		{
			ZXingDefaultOverlay overlay = new ZXingDefaultOverlay();
			Button cancelButton = new Button() { Text = "Cancel Scan", FontSize = 26, BackgroundColor = Color.FromHex("#136e77"), TextColor = Color.White, BorderColor = Color.Black, HeightRequest = 75, WidthRequest = 75, VerticalOptions = LayoutOptions.Center };
			Button flash = new Button() { ImageSource = ImageSource.FromFile("flash_off.png"), BackgroundColor = Color.FromHex("#999999"), BorderColor = Color.FromHex("#666666"), BorderWidth = 3, HeightRequest = 60, WidthRequest = 60, CornerRadius = 30, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(20, 0, 0, 0) };
			Grid buttonGrid = new Grid { Margin = new Thickness(20, 20, 20, 20), VerticalOptions = LayoutOptions.FillAndExpand };
			buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });

			buttonGrid.Children.Add(flash, 1, 0);
			buttonGrid.Children.Add(cancelButton, 0, 0);

			cancelButton.Clicked += async (a, e) =>
			{
				await Navigation.PopModalAsync();
				Scan.Clicked += Scan_Clicked;
				Scan.IsEnabled = true;
			};

			// The button grid goes into column 0, row 2 of the overlay.
			overlay.Children.Add(buttonGrid, 0, 2);

			overlay.VerticalOptions = LayoutOptions.FillAndExpand;

			try
			{
				var scannerPage = new ZXingScannerPage(customOverlay: overlay);
				await Navigation.PushModalAsync(scannerPage);

				flash.Clicked += (a, e) =>
				{
					if (scannerPage.IsTorchOn == false)
					{
						// IsTorchOn switches the torch and is the record of its state, which drives
						// the flash icon swap.
						scannerPage.IsTorchOn = true;
						flash.ImageSource = ImageSource.FromFile("flash_yellow.png");
					}
					else
					{
						scannerPage.IsTorchOn = false;
						flash.ImageSource = ImageSource.FromFile("flash_off.png");
					}
				};

				scannerPage.OnScanResult += (result) =>
				{
					// Scanning stops at once so later frames raise no more results before the page
					// is popped.
					scannerPage.IsScanning = false;
					Device.BeginInvokeOnMainThread(async () =>
					{
						// The modal is closed and Scan is restored before matching, so Scan works
						// again even if the user then declines.
						await Navigation.PopModalAsync();
						//show/hide stuff on page
						Scan.Clicked += Scan_Clicked;
						Scan.IsEnabled = true;

						try
						{
							if (Regex.Match(result.Text, regex).ToString() == match)
							{
								PutInProgress();
							}
							else
							{
								if (await DisplayAlert("Cannot Match Patient", "Continue to put the Job in Progress?", "Yes", "No") == true)
								{
									PutInProgress();
								}
							}
						}
						catch (Exception)
						{
							if (await DisplayAlert("Invalid Scan", "Please contact your system administrator. Continue to put the Job in Progress?", "Yes", "No") == true)
							{
								PutInProgress();
							}
						}
					});
				};
			}
			catch (Exception e)
			{
				// Shows the message of any exception raised while creating or pushing the scanner
				// page.
				await DisplayAlert("Exception", e.Message, "OK");
			}
		}
	}
}
