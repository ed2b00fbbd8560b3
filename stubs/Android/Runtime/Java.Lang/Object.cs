// Stand-in for Xamarin.Android's Java.Lang.Object: the managed peer of a java.lang.Object in the VM
// (JavaVM.cs). It holds a global reference to its Java object, which Dispose releases; a peer made
// with `new` creates its Java object first, of its own Java class.
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject
    {
        static IntPtr java_class_handle;

        public Object()
        {
            SetHandle(JNIEnv.StartCreateInstance(GetType(), "()V"), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, "()V");
        }

        protected Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        public IntPtr Handle { get; private set; }

        protected virtual IntPtr ThresholdClass => JNIEnv.FindClass("java/lang/Object", ref java_class_handle);

        protected virtual Type ThresholdType => typeof(Object);

        // The peer keeps a global reference of its own; a transferred local reference is released.
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            if (value == IntPtr.Zero)
            {
                Handle = IntPtr.Zero;
                return;
            }
            Handle = transfer == JniHandleOwnership.TransferGlobalRef ? value : JNIEnv.NewGlobalRef(value);
            if (transfer == JniHandleOwnership.TransferLocalRef)
            {
                JNIEnv.DeleteLocalRef(value);
            }
            JavaVM.AddPeer(Handle, this);
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer)
            where T : class, IJavaObject
        {
            return (T)GetObject(handle, transfer, typeof(T));
        }

        // The Java object's existing peer, or a new one of the most derived bound type that is a `type`.
        internal static IJavaObject GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }
            var peer = JavaVM.PeerOf(handle);
            if (peer != null && type.IsInstanceOfType(peer))
            {
                JNIEnv.Release(handle, transfer);
                return peer;
            }
            return (IJavaObject)Activator.CreateInstance(JavaVM.ManagedTypeOf(handle, type),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                null, new object[] { handle, transfer }, null);
        }

        // Java's equals() of java.lang.Object: the same Java object, whichever peers wrap it.
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj)
                || (obj is Object other && Handle != IntPtr.Zero && JNIEnv.IsSameObject(Handle, other.Handle));
        }

        public override int GetHashCode()
        {
            return Handle == IntPtr.Zero ? base.GetHashCode() : JavaVM.IdentityHashCode(Handle);
        }

        public override string ToString()
        {
            return Handle == IntPtr.Zero ? base.ToString() : JavaVM.ToString(Handle);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Handle != IntPtr.Zero)
            {
                JavaVM.RemovePeer(Handle, this);
                JNIEnv.DeleteGlobalRef(Handle);
                Handle = IntPtr.Zero;
            }
        }
    }
}
