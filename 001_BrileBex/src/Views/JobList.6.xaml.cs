using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrileBex.Common;
using BrileBex.Services;

namespace BrileBex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JobList : ContentPage
	{
		public JobList ()
		{
			// Must run first, since XAML-named elements are null until it has.
			InitializeComponent ();
		}

		private static DataTemplate CreateTransportHeaderTemplate ()
		{
			// The factory runs each time the template is realized, so every header gets its own
			// Grid and Label; a single view can't sit under two parents.
			return new DataTemplate (() =>
			{
				var grid = new Grid ();
				var label = new Label
				{
					Text = "Transport Jobs",
					FontSize = 20,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					BackgroundColor = Color.White,
					TextColor = Color.Black
				};
				grid.Children.Add (label);
				return grid;
			});
		}

		private static DataTemplate CreateTransportFooterTemplate ()
		{
			return new DataTemplate (() =>
			{
				var grid = new Grid ();
				// Color components here are doubles from 0 to 1, so 0.4 comes to about 102 of 255,
				// a mid grey.
				var label = new Label
				{
					StyleId = "No_Jobs_Footer_Transport",
					Text = "No Assigned Jobs",
					FontSize = 20,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					BackgroundColor = new Color (0.4, 0.4, 0.4, 1),
					TextColor = Color.White,
					IsVisible = true
				};
				grid.Children.Add (label);
				return grid;
			});
		}
	}
}
