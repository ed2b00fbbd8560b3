using System;
using System.Collections.Generic;
using Xamarin.Forms;
using BrileBex.ViewModels;
using BrileBex.Controllers;
using System.Diagnostics;
using System.Text.RegularExpressions;
using ZXing.Client.Result;
using System.Xml.Serialization;
using BrileBex.Common;

using static BrileBex.Controllers.UserSettings;

using BrileBex.DORVITOSvc;
using BrileBex.DORVITOSvcRef;

namespace BrileBex.Views
{
	public partial class JobList : ContentPage
	{
		/// <summary>
		/// Kept as fields but never added to ToolbarItems in this page.
		/// </summary>
		ToolbarItem Pickup = new ToolbarItem
		{
			Text = "",
			Icon = "PUp.png"
		};
		ToolbarItem Delivery = new ToolbarItem
		{
			Text = "",
			Icon = "DelUp.png"
		};

		ToolbarItem _ConfirmReceipt = new ToolbarItem
		{
			Text = "",
			Icon = "ConfirmUp.png",
		};

		Label No_Jobs_Label;
		ListView BTOList;
		ListView BTOListIconView;
		ListView TransportList;

		public JobList()
		{

			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.Title = "JobList";

			BackgroundColor = Color.FromRgba(.4,.4,.4,1);

			var RefreshButton = new ToolbarItem
			{
				Icon = "refresh_white.png"
			};
			RefreshButton.Clicked += JobList_Refresh_Clicked;
			ToolbarItems.Add(RefreshButton);

            var _Header = new NoConnection();

            No_Jobs_Label = new Label
			{
				
				Margin = new Thickness(0, 150, 0, 0),
				BackgroundColor = Color.FromRgba(.4,.4,.4,1),
				FontSize = 20,
				TextColor = Color.LightGray,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Text = "No Assigned Jobs",
				IsVisible = false
			};

			BTOList = new ListView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HasUnevenRows = true,
				SeparatorColor = Color.FromRgba(1,1,1,1), 
				SeparatorVisibility = SeparatorVisibility.None,
				Header = "",
				Footer = "",
				BackgroundColor = Color.FromRgba(.4,.4,.4,1),
				Margin = new Thickness(0,0,0,0),
				IsPullToRefreshEnabled = true,
				ItemTemplate = new DataTemplate(() =>
				{
					var _Address = new Label { 
						HorizontalOptions = LayoutOptions.FillAndExpand,
						FontSize = 16, 
						VerticalTextAlignment = TextAlignment.Start,
						Text = "Address Goes Here!!!",
						TextColor = Color.DarkBlue,
					};
					_Address.SetBinding(Label.TextProperty, "Address");

					var _Priority = new Label
					{
						TextColor = Color.LightGray,
						FontSize = 12,
						VerticalTextAlignment = TextAlignment.End,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Text = "Priority Goes Here!!",
					};
					_Priority.SetBinding(Label.TextProperty, "DeliverySpeed");

					var _JobNumber = new Label
					{
						TextColor = Color.DarkBlue,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 12,
						VerticalTextAlignment = TextAlignment.End,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						Text = "View",
					};

					var _Grid = new Grid
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						HeightRequest = 45,
						ColumnDefinitions =
						{
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star)},
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star) },
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star) },
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star) },
						},

						RowDefinitions =
						{
                          new RowDefinition {Height = new GridLength(2, GridUnitType.Auto)},
						},

						Children =
						{
					      { new BoxView { Color=Color.DimGray}, 0, 4, 0,1 },
						  { _Address, 0, 2, 4, 5 },
						  { _Priority, 3, 4, 4, 5},
						}
					};

					var CellView = new ViewCell
					{
						View = _Grid
					};

					TapGestureRecognizer Tap = new TapGestureRecognizer
					{

						Command = new Command((BOL) =>
						{


							var thisitem = (NewOrder)((TapGestureRecognizer)BOL).BindingContext;

							TrackEvent("From List: " + thisitem.Address);
							TrackEvent("Directions in List: " + thisitem.Directions);

							bool Deleted = DeleteOldOrders(thisitem.JobNumber);

							TrackEvent(Deleted + " - Is TRUE?");

							Navigation.PushModalAsync(new NavigationPage(new Directions(thisitem.Address)));


						}),

						CommandParameter = this

					};

					TapGestureRecognizer PhoneTap = new TapGestureRecognizer
					{
						Command = new Command((BOL) =>
						{

							var thisitem = (NewOrder)((TapGestureRecognizer)BOL).BindingContext;

							var Ph = Regex.Replace(thisitem.Phone, @"[() ]", "");

							System.Uri labelUriAlone = new System.Uri("tel:" + Ph.ToString());

							Device.OpenUri(labelUriAlone);
						}),
						CommandParameter = this

					};

					var StackTitle = new Grid
					{
						Padding = 10,
						HorizontalOptions = LayoutOptions.FillAndExpand

					};
					StackTitle.Children.Add(_Address);
					StackTitle.Children.Add(_JobNumber);

					StackTitle.GestureRecognizers.Add(Tap);
					_JobNumber.GestureRecognizers.Add(PhoneTap);

					return CellView;

				})
			};
			BTOList.SetBinding(ListView.ItemsSourceProperty, "AllBTOItems");
			BTOList.SetBinding(ListView.SelectedItemProperty, "MySelectedItem");
			BTOList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
			BTOList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");

			BTOListIconView = new ListView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HasUnevenRows = true,
				SeparatorColor = Color.FromRgba(1,1,1,1),
				SeparatorVisibility = SeparatorVisibility.None,
				Header = "",
				Footer = "",
				BackgroundColor = Color.FromRgba(.4,.4,.4,1),
				Margin = new Thickness(0,0,0,0),
				IsPullToRefreshEnabled = true,
				ItemTemplate = new DataTemplate(() =>
				{
					var _Address = new Label
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						FontSize = 16,
						VerticalTextAlignment = TextAlignment.Start,
						Text = "Address Goes Here!!!",
						TextColor = Color.DarkBlue,
					};
					_Address.SetBinding(Label.TextProperty, "Address");

					var _Grid = new Grid
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						HeightRequest = 45,
						ColumnDefinitions =
						{
						  new ColumnDefinition {Width = new GridLength(10, GridUnitType.Absolute)},
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star)},
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star)},
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star) },
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star) },
						},

						RowDefinitions =
						{
                          new RowDefinition {Height = new GridLength(4, GridUnitType.Auto)},
						},

						Children =
						{
					      { new BoxView { Color=Color.DimGray}, 0, 5, 0,1 },
						  { _Address, 1,3, 4,5},
						}
					};

					Image ImageSource = null;
					ImageSource = new Image { Source = "cmarkblue.png" };
					_Grid.Children.Add(ImageSource, 0,1, 4,5);

					var CellView = new ViewCell
					{
						View = _Grid
					};

					TapGestureRecognizer Tap = new TapGestureRecognizer
					{

						Command = new Command((BOL) =>
						{

							
							var thisitem = (NewOrder)((TapGestureRecognizer)BOL).BindingContext;

							TrackEvent("From List: " + thisitem.Address);
							TrackEvent("Directions in List: " + thisitem.Directions);

							bool Deleted = DeleteOldOrders(thisitem.JobNumber);

							TrackEvent(Deleted + " - Is TRUE?");

							Navigation.PushModalAsync(new NavigationPage(new Directions(thisitem.Directions, thisitem.Address)));


						}),

						CommandParameter = this
					};

					var StackTitle = new Grid
					{
						Padding = new Thickness(20, 20, 10, 20),
						HorizontalOptions = LayoutOptions.FillAndExpand

					};
					StackTitle.Children.Add(_Address);

					StackTitle.GestureRecognizers.Add(Tap);

					return CellView;

				})
			};
			BTOListIconView.SetBinding(ListView.ItemsSourceProperty, "AllBTOItems");
			BTOListIconView.SetBinding(ListView.SelectedItemProperty, "MySelectedItem");
			BTOListIconView.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
			BTOListIconView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");

			TransportList = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HasUnevenRows = true,
				SeparatorColor = Color.FromRgba(1,1,1,1),
				SeparatorVisibility = SeparatorVisibility.None,
				Header = "",
				Footer = "",
				BackgroundColor = Color.FromRgba(.4,.4,.4,1),
				Margin = new Thickness(0,0,0,0),
				IsPullToRefreshEnabled = true,
				ItemTemplate = new DataTemplate(() =>
				{
					var _Address = new Label
					{

						HorizontalOptions = LayoutOptions.FillAndExpand,
						FontSize = 16,
						VerticalTextAlignment = TextAlignment.Start,
						Text = "Address Goes Here!!!",
						TextColor = Color.DarkBlue,
					};
					_Address.SetBinding(Label.TextProperty, "Address");

					var _Grid = new Grid
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						HeightRequest = 45,
						ColumnDefinitions =
						{
						  new ColumnDefinition {Width = new GridLength(10, GridUnitType.Absolute)},
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star)},
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star)},
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star)},
                          new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star)},
						},

						RowDefinitions =
						{
                          new RowDefinition {Height = new GridLength(4, GridUnitType.Absolute)},
						},

						Children =
						{
					      { new BoxView { Color=Color.DimGray}, 0, 5, 0,1 },
						  { _Address, 1, 5, 4, 5 },
						}
					};
					Image UpImageSource = null;
					UpImageSource = new Image { Source = "DelUp.png" };
					_Grid.Children.Add(UpImageSource, 0, 1, 4, 5);

					var CellView = new ViewCell
					{
						View = _Grid
					};


					var StackTitle = new Grid
					{
						HorizontalOptions = LayoutOptions.FillAndExpand


					};
					StackTitle.Children.Add(_Address);

					StackTitle.Children.Add(_Address);
					TapGestureRecognizer Tap = new TapGestureRecognizer
					{

						Command = new Command((BOL) =>
						{


							var thisitem = (TransportItem)((TapGestureRecognizer)BOL).BindingContext;


							TrackEvent("From List!: " + thisitem.Address);
							TrackEvent("Directions in List!: " + thisitem.Directions);

							Navigation.PushModalAsync(new NavigationPage(new Directions(thisitem.Directions, thisitem.Address)));


						}),

						CommandParameter = this

					};

					StackTitle.GestureRecognizers.Add(Tap);

					return CellView;
				})

			};
			TransportList.SetBinding(ListView.ItemsSourceProperty, "AllTransportItems");
			TransportList.SetBinding(ListView.SelectedItemProperty, "MySelectedItem", BindingMode.TwoWay);
			TransportList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
			TransportList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            
			var stack = new StackLayout();

			stack.Children.Add(_Header);
			stack.Children.Add(No_Jobs_Label);
			stack.Children.Add(BTOList);
			stack.Children.Add(BTOListIconView);
			stack.Children.Add(TransportList);

			Content = stack;
		}




		/// <summary>
		/// Refresh runs only when the "SyncStatus" property is not already true, so repeated taps
		/// during a sync do nothing. A non-bool value stored under that key throws in the cast and
		/// is caught below.
		/// </summary>
		void JobList_Refresh_Clicked(object sender, EventArgs e)
		{
			try
			{
				Debug.WriteLine(" SSsync");
				if(Application.Current.Properties.ContainsKey("SyncStatus"))
				{
					Debug.WriteLine("Key Found ");
					if ((bool) Application.Current.Properties["SyncStatus"] == true)
					{
                        Debug.WriteLine("Key Found and Set");
						return;
					}

				}

                Application.Current.Properties["SyncStatus"] = true;


			}
			catch (Exception Err)
			{
				TrackEvent("Settings Error: " + Err.Message);
				Debug.WriteLine("Settings Error: " + Err.Message);
			}

            // Set again after the catch so a failed settings read still marks a sync as running.
            Application.Current.Properties["SyncStatus"] = true;


            TrackEvent("In Job list, job refresh, store refresh pressed.");


            // A positive storerefresh is copied into storerefreshv; zero or negative leaves the
            // previous value.
            if (storerefresh > 0)
			{
                Debug.WriteLine("Storerefresh: " + storerefresh);
				storerefreshv = storerefresh;
                Debug.WriteLine("Storerefreshv: " + storerefreshv);
			}

			try
			{
				// The lists are cleared before the connection check, so with no connection the
				// page stays empty.
				ClearLists();

				if (_Connect == false)
				{
					TrackEvent("_Connect == false");
					TrackEvent("In Job list, job refresh, so fetchitems3 called.");
					return;
				}
				else
				{
					TrackEvent("_Connect conn == true");
					TrackEvent("In Job list, job refresh, so SendMessageToAll Connect called.");

					MessengerHub.Messengers.Service.Instance().SendMessageToAll("Connect");
				}
				TrackEvent("refresh button");
			}
			catch (Exception Err)
			{
				TrackEvent("Fetch Orders Problem" + Err.Message);
			}
		}
		
	}
}
