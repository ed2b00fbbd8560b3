// Stand-in for Xamarin.Android's Java.Lang.Enum: the managed peer of a java.lang.Enum constant.
// The VM gives the Java class its name and ordinal fields and its values()/valueOf.
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
