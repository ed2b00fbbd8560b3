// Stand-in for Xamarin.Android's Android.Runtime.IJavaObject: a managed object with a Java peer.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
