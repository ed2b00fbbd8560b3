/*
 * Help page whose toolbar button closes it by popping the modal stack, so it expects to be shown
 * modally; the button's icon file depends on the platform.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Help : ContentPage
    {
        public Help()
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetBackButtonTitle(this, "Back");

            // iOS gets its own icon file and every other platform the default one.
            if (Device.RuntimePlatform == "iOS")
            {
                toolBarArrow.IconImageSource = "cancel_icon_50x50.png";
            }
            else
            {
                toolBarArrow.IconImageSource = "cancel_icon.png";
            }
        }

        async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // Removes the topmost modal page, which is this page only when it was pushed modally.
            await Navigation.PopModalAsync();
        }
    }
}
