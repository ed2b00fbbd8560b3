// Stand-in for Xamarin.Android's Android.Runtime.JNIEnv: the JNI functions the bindings call,
// worked against the managed Java VM in JavaVM.cs. Handles are that VM's local and global references.
using System;

namespace Android.Runtime
{
    public static class JNIEnv
    {
        #region Classes and IDs

        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
            {
                cachedJniClassHandle = JavaVM.NewReference(JavaVM.FindClass(classname));
            }
            return cachedJniClassHandle;
        }

        public static IntPtr GetFieldID(IntPtr jclass, string name, string sig)
        {
            return JavaVM.FieldId((JavaClass)JavaVM.Target(jclass), name, sig, false);
        }

        public static IntPtr GetStaticFieldID(IntPtr jclass, string name, string sig)
        {
            return JavaVM.FieldId((JavaClass)JavaVM.Target(jclass), name, sig, true);
        }

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            return JavaVM.MethodId((JavaClass)JavaVM.Target(kls), name, signature, false);
        }

        public static IntPtr GetStaticMethodID(IntPtr jclass, string name, string jniSignature)
        {
            return JavaVM.MethodId((JavaClass)JavaVM.Target(jclass), name, jniSignature, true);
        }

        #endregion

        #region Fields

        public static long GetLongField(IntPtr jobject, IntPtr jfieldID)
        {
            return (long)GetField(jobject, jfieldID);
        }

        public static IntPtr GetObjectField(IntPtr jobject, IntPtr jfieldID)
        {
            return JavaVM.NewReference(GetField(jobject, jfieldID));
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, long val)
        {
            SetFieldValue(jobject, jfieldID, val);
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr val)
        {
            SetFieldValue(jobject, jfieldID, JavaVM.Target(val));
        }

        public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID)
        {
            var field = JavaVM.Member<JavaField>(jfieldID);
            lock (JavaVM.Gate)
            {
                return JavaVM.NewReference(field.Owner.StaticValues[field.Slot]);
            }
        }

        static object GetField(IntPtr jobject, IntPtr jfieldID)
        {
            var field = JavaVM.Member<JavaField>(jfieldID);
            lock (JavaVM.Gate)
            {
                return ((JavaObject)JavaVM.Target(jobject)).Fields[field.Slot];
            }
        }

        static void SetFieldValue(IntPtr jobject, IntPtr jfieldID, object value)
        {
            var field = JavaVM.Member<JavaField>(jfieldID);
            lock (JavaVM.Gate)
            {
                ((JavaObject)JavaVM.Target(jobject)).Fields[field.Slot] = value;
            }
        }

        #endregion

        #region Objects, strings and arrays

        public static IntPtr AllocObject(string jniClassName)
        {
            return JavaVM.AllocObject(JavaVM.FindClass(jniClassName));
        }

        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature)
        {
            return JavaVM.AllocObject(JavaVM.ClassFor(type));
        }

        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId)
        {
            return JavaVM.AllocObject((JavaClass)JavaVM.Target(jclass));
        }

        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature)
        {
            JavaVM.Construct(instance, jniCtorSignature);
        }

        /// <summary>
        /// The constructor runs with no arguments, and every constructor in JavaVM.cs has an empty
        /// body, so the new object's fields keep their default values; a real VM runs the Java
        /// constructor's code with the arguments given.
        /// </summary>
        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId)
        {
            JavaVM.Invoke(JavaVM.Member<JavaMethod>(constructorId), (JavaObject)JavaVM.Target(instance), Array.Empty<object>());
        }

        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            var method = JavaVM.Member<JavaMethod>(jmethod);
            var args = new object[JavaVM.ParameterCount(method.Signature)];
            for (int i = 0; i < args.Length; i++)
            {
                // Each argument is read from the jvalue's reference member whatever the method
                // signature says, where JNI reads a primitive parameter from the union member of
                // its own type.
                args[i] = JavaVM.Target(parms[i].Reference);
            }
            return JavaVM.NewReference(JavaVM.Invoke(method, null, args));
        }

        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod)
        {
            return CallStaticObjectMethod(jclass, jmethod, null);
        }

        public static IntPtr NewString(string text)
        {
            return JavaVM.NewReference(text);
        }

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            if (array_ptr == IntPtr.Zero)
            {
                return null;
            }
            var items = ((JavaArray)JavaVM.Target(array_ptr)).Items;
            var array = Array.CreateInstance(element_type, items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                array.SetValue(Java.Lang.Object.GetObject(JavaVM.NewReference(items[i]), JniHandleOwnership.TransferLocalRef, element_type), i);
            }
            Release(array_ptr, transfer);
            return array;
        }

        #endregion

        #region References

        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return value == null || value.Handle == IntPtr.Zero ? IntPtr.Zero : JavaVM.NewReference(JavaVM.Target(value.Handle));
        }

        /// <summary>
        /// A global reference here is just another entry in the same handle table that local
        /// references use, so it is no different from a local one; DeleteLocalRef and
        /// DeleteGlobalRef below both only drop the entry.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr jobject)
        {
            return JavaVM.NewReference(JavaVM.Target(jobject));
        }

        public static void DeleteLocalRef(IntPtr jobject)
        {
            JavaVM.DeleteReference(jobject);
        }

        public static void DeleteGlobalRef(IntPtr jobject)
        {
            JavaVM.DeleteReference(jobject);
        }

        public static bool IsSameObject(IntPtr ref1, IntPtr ref2)
        {
            return ReferenceEquals(JavaVM.Target(ref1), JavaVM.Target(ref2));
        }

        internal static void Release(IntPtr handle, JniHandleOwnership transfer)
        {
            if (transfer == JniHandleOwnership.TransferLocalRef)
            {
                DeleteLocalRef(handle);
            }
            else if (transfer == JniHandleOwnership.TransferGlobalRef)
            {
                DeleteGlobalRef(handle);
            }
        }

        #endregion
    }
}
