// Stand-in for Xamarin.Android's Android.Runtime.JniHandleOwnership: what a wrapper does with the
// handle it is given.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }
}
