// Stand-in for the Java VM under Xamarin.Android (ART on the phone), kept in managed memory: classes
// found by JNI name, objects with fields, static fields, enum constants, arrays and strings, and the
// local and global references and field and method IDs that JNI hands out as IntPtr handles.
// With no Java bytecode here, a class is defined from the managed binding type that the type mapping
// (Java.Interop.TypeManager) gives for its name: its [Register] fields, constants and constructors.
// A managed subclass without [Register] gets a Java class of its own, as an Android callable wrapper.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Java.Interop;
using Java.Lang;

namespace Android.Runtime
{
    internal sealed class JavaClass
    {
        public JavaClass(string name, JavaClass super, Type managedType, bool isManagedSubclass)
        {
            Name = name;
            Super = super;
            ManagedType = managedType;
            IsManagedSubclass = isManagedSubclass;
            InstanceSize = super?.InstanceSize ?? 0;
        }

        public string Name { get; }

        public JavaClass Super { get; }

        public Type ManagedType { get; }

        public bool IsManagedSubclass { get; }

        public int InstanceSize { get; set; }

        public List<JavaField> Fields { get; } = new List<JavaField>();

        public List<JavaMethod> Methods { get; } = new List<JavaMethod>();

        public List<object> StaticValues { get; } = new List<object>();

        public List<JavaObject> EnumConstants { get; } = new List<JavaObject>();

        public bool IsEnum => Super != null && Super.Name == "java/lang/Enum";

        public IEnumerable<JavaClass> Hierarchy()
        {
            for (var c = this; c != null; c = c.Super)
            {
                yield return c;
            }
        }
    }

    internal sealed class JavaField
    {
        public string Name;
        public string Signature;
        public bool IsStatic;
        public int Slot;
        public IntPtr Id;
        public JavaClass Owner;
    }

    internal sealed class JavaMethod
    {
        public string Name;
        public string Signature;
        public bool IsStatic;
        public IntPtr Id;
        public Func<JavaObject, object[], object> Body;
    }

    internal sealed class JavaObject
    {
        public JavaObject(JavaClass javaClass)
        {
            Class = javaClass;
            Fields = new object[javaClass.InstanceSize];
            foreach (var field in javaClass.Hierarchy().SelectMany(c => c.Fields).Where(f => !f.IsStatic))
            {
                Fields[field.Slot] = JavaVM.DefaultValue(field.Signature);
            }
        }

        public JavaClass Class { get; }

        public object[] Fields { get; }
    }

    internal sealed class JavaArray
    {
        public JavaArray(object[] items)
        {
            Items = items;
        }

        public object[] Items { get; }
    }

    internal static class JavaVM
    {
        // One lock for the whole VM: handles, classes and peers are shared by every thread.
        internal static readonly object Gate = new object();

        static readonly Dictionary<IntPtr, object> references = new Dictionary<IntPtr, object>();
        static readonly Dictionary<IntPtr, object> members = new Dictionary<IntPtr, object>();
        static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();
        static readonly Dictionary<Type, JavaClass> classesByType = new Dictionary<Type, JavaClass>();
        static readonly Dictionary<object, WeakReference<IJavaObject>> peers =
            new Dictionary<object, WeakReference<IJavaObject>>(ReferenceEqualityComparer.Instance);
        static long lastId;

        static JavaVM()
        {
            ClassFor(typeof(Java.Lang.Enum));
        }

        #region References and IDs

        public static IntPtr NewReference(object target)
        {
            if (target == null)
            {
                return IntPtr.Zero;
            }
            lock (Gate)
            {
                var handle = new IntPtr(++lastId);
                references[handle] = target;
                return handle;
            }
        }

        public static object Target(IntPtr handle)
        {
            // A deleted or never-issued handle throws ArgumentException here, where JNI leaves the
            // use of such a reference undefined.
            if (handle == IntPtr.Zero)
            {
                return null;
            }
            lock (Gate)
            {
                if (!references.TryGetValue(handle, out var target))
                {
                    throw new ArgumentException($"0x{handle:x} is not a live JNI reference.", nameof(handle));
                }
                return target;
            }
        }

        public static void DeleteReference(IntPtr handle)
        {
            // Deleting an unknown or already deleted handle is silently ignored here, where JNI
            // leaves it undefined.
            lock (Gate)
            {
                references.Remove(handle);
            }
        }

        static IntPtr NewMemberId(object member)
        {
            var id = new IntPtr(++lastId);
            members[id] = member;
            return id;
        }

        public static T Member<T>(IntPtr id) where T : class
        {
            lock (Gate)
            {
                return (members.TryGetValue(id, out var member) ? member as T : null)
                    ?? throw new ArgumentException($"0x{id:x} is not a {typeof(T).Name} ID.", nameof(id));
            }
        }

        public static IntPtr FieldId(JavaClass javaClass, string name, string signature, bool isStatic)
        {
            lock (Gate)
            {
                var field = javaClass.Hierarchy().SelectMany(c => c.Fields)
                    .FirstOrDefault(f => f.Name == name && f.Signature == signature && f.IsStatic == isStatic)
                    ?? throw new Throwable("java/lang/NoSuchFieldError", name);
                return field.Id;
            }
        }

        public static IntPtr MethodId(JavaClass javaClass, string name, string signature, bool isStatic)
        {
            lock (Gate)
            {
                var method = FindMethod(javaClass, name, signature, isStatic)
                    ?? throw new Throwable("java/lang/NoSuchMethodError", name + signature);
                return method.Id;
            }
        }

        static JavaMethod FindMethod(JavaClass javaClass, string name, string signature, bool isStatic)
        {
            // Constructors are not inherited, except that a managed subclass's Java class mirrors those
            // of the bound class it derives from.
            var owners = name != "<init>" ? javaClass.Hierarchy()
                : javaClass.Hierarchy().SkipWhile(c => c.IsManagedSubclass).Take(1);
            return owners.SelectMany(c => c.Methods)
                .FirstOrDefault(m => m.Name == name && m.Signature == signature && m.IsStatic == isStatic);
        }

        #endregion

        #region Classes

        public static JavaClass FindClass(string name)
        {
            lock (Gate)
            {
                if (classes.TryGetValue(name, out var loaded))
                {
                    return loaded;
                }
                // A class is found only through the managed type mapping, so a JNI name with no
                // bound managed type throws NoClassDefFoundError, even for a class that a real VM
                // would load from its class path.
                var type = TypeManager.GetJavaToManagedType(name)
                    ?? throw new Throwable("java/lang/NoClassDefFoundError", name);
                return ClassFor(type);
            }
        }

        public static JavaClass ClassFor(Type type)
        {
            lock (Gate)
            {
                if (classesByType.TryGetValue(type, out var loaded))
                {
                    return loaded;
                }
                var register = type.GetCustomAttribute<RegisterAttribute>(false);
                var super = type == typeof(Java.Lang.Object) ? null : ClassFor(type.BaseType);
                var javaClass = new JavaClass(register?.Name ?? ManagedSubclassName(type), super, type, register == null);
                classesByType[type] = javaClass;
                classes[javaClass.Name] = javaClass;
                if (register != null)
                {
                    Define(javaClass, type);
                }
                return javaClass;
            }
        }

        static string ManagedSubclassName(Type type)
        {
            string name = type.FullName.Replace('+', '_');
            return type.Namespace == null ? name
                : type.Namespace.ToLowerInvariant().Replace('.', '/') + name.Substring(type.Namespace.Length).Replace('.', '/');
        }

        // Reads the Java class's members from its binding: a property with [Register("name")] is a
        // field, a constant with [Register] a static final field, a constructor with [Register] a
        // constructor; an enum's static fields of its own type are its constants, in declaration order.
        static void Define(JavaClass javaClass, Type type)
        {
            // No static initializer runs here: a static field that is neither a [Register]
            // constant nor an enum constant keeps its default value, where a real VM runs the
            // class's <clinit> on first use.
            const BindingFlags declared = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic
                | BindingFlags.Static | BindingFlags.Instance;
            var constants = new List<string>();
            foreach (var property in type.GetProperties(declared).OrderBy(p => p.MetadataToken))
            {
                var register = property.GetCustomAttribute<RegisterAttribute>(false);
                var signature = SignatureOf(property.PropertyType);
                if (register == null || register.Signature != null || signature == null)
                {
                    continue;
                }
                bool isStatic = (property.GetMethod ?? property.SetMethod).IsStatic;
                AddField(javaClass, register.Name, signature, isStatic);
                if (isStatic && javaClass.IsEnum && property.PropertyType == type)
                {
                    constants.Add(register.Name);
                }
            }
            foreach (var constant in type.GetFields(declared).Where(f => f.IsLiteral))
            {
                var register = constant.GetCustomAttribute<RegisterAttribute>(false);
                var signature = SignatureOf(constant.FieldType);
                if (register != null && signature != null)
                {
                    var field = AddField(javaClass, register.Name, signature, true);
                    javaClass.StaticValues[field.Slot] = constant.GetRawConstantValue();
                }
            }
            foreach (var constructor in type.GetConstructors(declared))
            {
                var register = constructor.GetCustomAttribute<RegisterAttribute>(false);
                if (register != null && register.Name == ".ctor")
                {
                    // Each bound constructor gets an empty body, so constructing an object sets
                    // none of its fields, unlike the real class, whose constructor code runs.
                    AddMethod(javaClass, "<init>", register.Signature, false, (self, args) => null);
                }
            }
            // java/lang/Object gets only a no-argument constructor and toString here, so asking
            // for another of its methods, such as equals or hashCode, throws NoSuchMethodError
            // from MethodId, where the real class has them.
            if (type == typeof(Java.Lang.Object))
            {
                AddMethod(javaClass, "<init>", "()V", false, (self, args) => null);
                AddMethod(javaClass, "toString", "()Ljava/lang/String;", false,
                    (self, args) => self.Class.Name.Replace('/', '.') + "@" + RuntimeHelpers.GetHashCode(self).ToString("x"));
            }
            else if (type == typeof(Java.Lang.Enum))
            {
                // java/lang/Enum gets only its name and ordinal fields and toString here; methods
                // such as name(), ordinal() or compareTo() are absent, unlike the real class.
                var name = AddField(javaClass, "name", "Ljava/lang/String;", false);
                AddField(javaClass, "ordinal", "I", false);
                AddMethod(javaClass, "toString", "()Ljava/lang/String;", false, (self, args) => self.Fields[name.Slot]);
            }
            if (javaClass.IsEnum)
            {
                DefineEnum(javaClass, constants);
            }
        }

        // What the Java compiler gives every enum: one instance per constant in its static field,
        // values() and valueOf(String).
        static void DefineEnum(JavaClass javaClass, List<string> constants)
        {
            var name = FieldOf(javaClass, "name");
            var ordinal = FieldOf(javaClass, "ordinal");
            foreach (var constant in constants)
            {
                var value = new JavaObject(javaClass);
                value.Fields[name.Slot] = constant;
                value.Fields[ordinal.Slot] = javaClass.EnumConstants.Count;
                javaClass.EnumConstants.Add(value);
                javaClass.StaticValues[FieldOf(javaClass, constant).Slot] = value;
            }
            string self = "L" + javaClass.Name + ";";
            AddMethod(javaClass, "values", "()[" + self, true, (_, args) => new JavaArray(javaClass.EnumConstants.ToArray<object>()));
            AddMethod(javaClass, "valueOf", "(Ljava/lang/String;)" + self, true, (_, args) =>
            {
                var wanted = (string)args[0] ?? throw new Throwable("java/lang/NullPointerException", "Name is null");
                return javaClass.EnumConstants.FirstOrDefault(c => (string)c.Fields[name.Slot] == wanted)
                    ?? throw new Throwable("java/lang/IllegalArgumentException",
                        "No enum constant " + javaClass.Name.Replace('/', '.').Replace('$', '.') + "." + wanted);
            });
        }

        static JavaField FieldOf(JavaClass javaClass, string name)
        {
            return javaClass.Hierarchy().SelectMany(c => c.Fields).First(f => f.Name == name);
        }

        static JavaField AddField(JavaClass javaClass, string name, string signature, bool isStatic)
        {
            var field = new JavaField { Name = name, Signature = signature, IsStatic = isStatic, Owner = javaClass };
            if (isStatic)
            {
                field.Slot = javaClass.StaticValues.Count;
                javaClass.StaticValues.Add(DefaultValue(signature));
            }
            else
            {
                field.Slot = javaClass.InstanceSize++;
            }
            javaClass.Fields.Add(field);
            field.Id = NewMemberId(field);
            return field;
        }

        static void AddMethod(JavaClass javaClass, string name, string signature, bool isStatic, Func<JavaObject, object[], object> body)
        {
            var method = new JavaMethod { Name = name, Signature = signature, IsStatic = isStatic, Body = body };
            javaClass.Methods.Add(method);
            method.Id = NewMemberId(method);
        }

        static string SignatureOf(Type type)
        {
            if (type == typeof(long)) return "J";
            if (type == typeof(int)) return "I";
            if (type == typeof(short)) return "S";
            if (type == typeof(sbyte) || type == typeof(byte)) return "B";
            if (type == typeof(char)) return "C";
            if (type == typeof(bool)) return "Z";
            if (type == typeof(float)) return "F";
            if (type == typeof(double)) return "D";
            if (type == typeof(string)) return "Ljava/lang/String;";
            var register = type.GetCustomAttribute<RegisterAttribute>(false);
            return typeof(IJavaObject).IsAssignableFrom(type) && register != null ? "L" + register.Name + ";" : null;
        }

        public static object DefaultValue(string signature)
        {
            switch (signature[0])
            {
                case 'J': return 0L;
                case 'I': return 0;
                case 'S': return (short)0;
                case 'B': return (sbyte)0;
                case 'C': return '\0';
                case 'Z': return false;
                case 'F': return 0f;
                case 'D': return 0d;
                default: return null;
            }
        }

        #endregion

        #region Objects and methods

        public static IntPtr AllocObject(JavaClass javaClass)
        {
            return NewReference(new JavaObject(javaClass));
        }

        public static object Invoke(JavaMethod method, JavaObject self, object[] args)
        {
            lock (Gate)
            {
                // Every method body runs while holding Gate, so no two calls into this VM ever run
                // at once, where a real VM lets threads run Java methods concurrently.
                return method.Body(self, args);
            }
        }

        public static void Construct(IntPtr instance, string signature)
        {
            var self = (JavaObject)Target(instance);
            var constructor = FindMethod(self.Class, "<init>", signature, false)
                ?? throw new Throwable("java/lang/NoSuchMethodError", "<init>" + signature);
            Invoke(constructor, self, Array.Empty<object>());
        }

        public static int ParameterCount(string signature)
        {
            int count = 0;
            for (int i = 1; signature[i] != ')'; i++)
            {
                while (signature[i] == '[')
                {
                    i++;
                }
                if (signature[i] == 'L')
                {
                    i = signature.IndexOf(';', i);
                }
                count++;
            }
            return count;
        }

        public static int IdentityHashCode(IntPtr handle)
        {
            return RuntimeHelpers.GetHashCode(Target(handle));
        }

        public static string ToString(IntPtr handle)
        {
            switch (Target(handle))
            {
                case JavaObject self:
                    return (string)Invoke(FindMethod(self.Class, "toString", "()Ljava/lang/String;", false), self, Array.Empty<object>());
                case JavaClass javaClass:
                    return "class " + javaClass.Name.Replace('/', '.');
                case var other:
                    return other.ToString();
            }
        }

        #endregion

        #region Managed peers

        public static void AddPeer(IntPtr handle, IJavaObject peer)
        {
            lock (Gate)
            {
                peers[Target(handle)] = new WeakReference<IJavaObject>(peer);
            }
        }

        public static void RemovePeer(IntPtr handle, IJavaObject peer)
        {
            lock (Gate)
            {
                var target = Target(handle);
                if (peers.TryGetValue(target, out var current) && current.TryGetTarget(out var live) && live == peer)
                {
                    peers.Remove(target);
                }
            }
        }

        public static IJavaObject PeerOf(IntPtr handle)
        {
            lock (Gate)
            {
                return peers.TryGetValue(Target(handle), out var peer) && peer.TryGetTarget(out var live) ? live : null;
            }
        }

        // The most derived managed type bound to the object's Java class that is still a `type`.
        public static Type ManagedTypeOf(IntPtr handle, Type type)
        {
            var self = Target(handle) as JavaObject;
            return self?.Class.Hierarchy().Select(c => c.ManagedType)
                .FirstOrDefault(t => t != null && !t.IsAbstract && type.IsAssignableFrom(t)) ?? type;
        }

        #endregion
    }
}
