// Stand-in for the Android Support Library's AppCompat (Xamarin.Android.Support.v7.AppCompat): the
// activity base class of a Forms AppCompat app.
namespace Android.Support.V7.App
{
    public partial class AppCompatActivity : Android.App.Activity
    {
    }
}
