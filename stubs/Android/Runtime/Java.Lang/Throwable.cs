// Stand-in for Xamarin.Android's Java.Lang.Throwable: a Java exception (or error) thrown by the VM,
// surfacing in managed code with Java's "class.name: message" text.
using System;

namespace Java.Lang
{
    public class Throwable : Exception
    {
        public Throwable(string javaClassName, string message)
            : base(javaClassName.Replace('/', '.') + ": " + message)
        {
        }
    }
}
