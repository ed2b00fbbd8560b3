using BrileBex.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrileBex.ViewModels;
using Xamarin.Essentials;
using Acr.UserDialogs;
using Plugin.Settings;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobList : ContentPage
    {
		#region Members

		/// <summary>
		/// Returns null when BindingContext is unset or of another type, so callers must check
		/// before use.
		/// </summary>
		private JobListViewModel VM
        {
            get { return BindingContext as JobListViewModel; }
        }

		private MasterDetailPage theSuperPage;
		private NavigationPage theMainPage;

		#endregion

		#region Templates

		/// <summary>
		/// Built as a factory so each use gets a fresh Grid and Label; the same view instance
		/// cannot be added under two parents.
		/// </summary>
		private DataTemplate BedTurnoverHeaderTemplate
		{
			get
			{
				return new DataTemplate(() =>
				{
					var grid = new Grid();
					var label = new Label
					{
						Text = "Bed Turnover Jobs",
						FontSize = 20,
						VerticalTextAlignment = TextAlignment.Center,
						HorizontalTextAlignment = TextAlignment.Center,
						BackgroundColor = Color.White,
						TextColor = Color.Black
					};
					grid.Children.Add(label);
					return grid;
				});
			}
		}

		/// <summary>
		/// A StyleId is set on this label so it can be found by that id, which the header label
		/// lacks.
		/// </summary>
		private DataTemplate NoJobsFooterTemplate
		{
			get
			{
				return new DataTemplate(() =>
				{
					var grid = new Grid();
					var label = new Label
					{
						StyleId = "No_Jobs_Footer_BTO_Icon",
						Text = "No Assigned Jobs",
						FontSize = 20,
						VerticalTextAlignment = TextAlignment.Center,
						HorizontalTextAlignment = TextAlignment.Center,
						BackgroundColor = new Color(0.4, 0.4, 0.4, 1),
						TextColor = Color.White,
						IsVisible = true
					};
					grid.Children.Add(label);
					return grid;
				});
			}
		}

		#endregion
	}
}
