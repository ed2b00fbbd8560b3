// Stand-in for Xamarin.Android's Android.Runtime.GeneratedEnumAttribute: marks a parameter or return
// value whose Java int the binding turned into a managed enum.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
