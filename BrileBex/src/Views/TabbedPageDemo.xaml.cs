/*
 * Builds a three-tab page whose tabs each wrap a content page in its own NavigationPage, so each
 * tab keeps a separate back stack.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedPageDemo : TabbedPage
    {
        public TabbedPageDemo()
        {
            // Runs before the tabs are added, so these tabs follow any children the XAML declares.
            InitializeComponent();
            
            var list = new NavigationPage(new JobList())
            {
                Title = "Job List",
                Icon = "JobList_Small.png"
            };
            
            this.Children.Add(list);

            this.Children.Add(new NavigationPage(new Inbox())
            {
                Title = "Inbox",
                Icon = "Inbox_Small.png"
            });

            // The "Logoff" tab opens LoginPage, which is passed the saved system version setting.
            this.Children.Add(new NavigationPage(new LoginPage(Common.Helpers.Settings.SystemVersion))
            {
                Title = "Logoff",
                Icon = "Logout_Small"
            });
        }
    }
}
