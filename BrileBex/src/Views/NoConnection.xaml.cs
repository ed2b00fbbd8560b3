/*
 * Code-behind for a XAML content view that is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoConnection : ContentView
    {
        public NoConnection()
        {
            // Builds the children declared in the XAML; without this call the view stays empty.
            InitializeComponent();

        }
    }
}
