/*
 * Root page that only loads its XAML-defined layout, with no code behavior.
 */
using BrileBex.Common;
using BrileBex.Common.Interfaces;
using BrileBex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrileBex
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
