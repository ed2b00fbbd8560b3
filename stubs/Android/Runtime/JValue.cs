// Stand-in for Xamarin.Android's Android.Runtime.JValue: one argument of a JNI call. The bindings
// here pass only references (jobject) through it.
using System;

namespace Android.Runtime
{
    public struct JValue
    {
        public JValue(IntPtr value)
        {
            Reference = value;
        }

        internal IntPtr Reference { get; }
    }
}
