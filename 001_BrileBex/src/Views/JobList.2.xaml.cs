using BrileBex.Common;
using Plugin.Settings;
using Xamarin.Forms;

namespace BrileBex.Views
{
    public partial class JobList : ContentPage
    {
        private DataTemplate CreateBedTurnoverHeaderTemplate()
        {
            // The factory runs each time the list realizes the header, so every use gets its own
            // Grid and Label; sharing one view instance across realizations would re-parent it.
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

        private DataTemplate CreateNoJobsFooterTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                var label = new Label
                {
                    StyleId = "No_Jobs_Footer_BTO",
                    Text = "No Assigned Jobs",
                    FontSize = 20,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    BackgroundColor = Color.FromHex("#666666"),
                    TextColor = Color.White,
                    IsVisible = true
                };
                grid.Children.Add(label);
                return grid;
            });
        }
    }
}
