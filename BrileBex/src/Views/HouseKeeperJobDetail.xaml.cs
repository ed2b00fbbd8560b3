/*
 * A Xamarin.Forms page whose constructor only builds its XAML-compiled layout.
 */
using System.Security.Cryptography;
using BrileBex.Common;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HouseKeeperJobDetail : ContentPage
    {
        public HouseKeeperJobDetail()
        {
            // Creates the XAML-defined elements, so any code that uses them must come after this
            // call.
            InitializeComponent();
        }
    }
}
