// Stand-in for Xamarin.Android's Android.Runtime.Extensions.JavaCast: a Java object seen as another
// of the interfaces or classes it is; an object that is not one throws InvalidCastException.
namespace Android.Runtime
{
    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance)
            where TResult : class, IJavaObject
        {
            return instance == null ? null : (TResult)instance;
        }
    }
}
