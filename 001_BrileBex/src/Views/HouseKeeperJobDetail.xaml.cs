using System.Security.Cryptography;
using BrileBex.Common;
using ConstEnums;
using Plugin.Settings;
using PointPlatform.Service.SyncModel.Defined;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HouseKeeperJobDetail : ContentPage
    {
        public HouseKeeperJobDetail()
        {
            // Builds the one-Label layout from XAML; view code must follow this call.
            InitializeComponent();
        }
    }
}
