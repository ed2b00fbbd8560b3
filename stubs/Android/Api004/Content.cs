// Stand-in for Mono.Android's Android.Content (the context's resources, package manager and
// activity starts; intents with components, data and more extras), Android.Content.Res (the app's
// resources: display metrics, ids by name from the generated Resource classes, drawables and layouts
// from Resources/ carried in the assemblies) and Android.Content.PM, with the members the framework
// calls. Android.Resource holds the platform's own resource ids. Also the small types these use:
// Android.Util.AndroidException, Android.Net.Uri, Java.IO.ISerializable and Java.Util.Locale.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using AndroidDevice;

namespace Android.Content
{
    public abstract partial class Context
    {
        public const string KeyguardService = "keyguard";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string WindowService = "window";

        public virtual Resources Resources => Phone.Current.Resources;

        public virtual PackageManager PackageManager => Phone.Current.PackageManager;

        public virtual void StartActivity(Intent intent)
        {
            Phone.Current.StartActivity(this, intent, -1);
        }

        public virtual void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }
    }

    public partial class Intent
    {
        public const string ActionCall = "android.intent.action.CALL";

        /// <summary>
        /// The packageContext argument is ignored here, so the component is only the type. Android
        /// builds the component name from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        /// <summary>The activity class the intent names, if it names one.</summary>
        internal Type Component { get; }

        public Android.Net.Uri Data { get; private set; }

        /// <summary>The only app whose receivers get the intent; null lets any app's receivers have it.</summary>
        public string Package { get; private set; }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            Extras.PutStringArray(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            Extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, Java.IO.ISerializable value)
        {
            Extras.Put(name, value);
            return this;
        }

        public Intent PutStringArrayListExtra(string name, IList<string> value)
        {
            Extras.Put(name, value);
            return this;
        }

        public string[] GetStringArrayExtra(string name)
        {
            return Extras.GetStringArray(name);
        }

        public IList<string> GetStringArrayListExtra(string name)
        {
            return Extras.Get(name) as IList<string>;
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The app's resources. Ids come from the generated Resource classes of the loaded assemblies
    /// (nested classes Drawable, Id, Layout...), as Android merges them into the app's resource table;
    /// a drawable or layout's file is Resources/{type}/{name}.* carried in the assembly that declares it.
    /// </summary>
    public partial class Resources : Java.Lang.Object
    {
        private static readonly ConcurrentDictionary<Assembly, List<Entry>> tables = new ConcurrentDictionary<Assembly, List<Entry>>();

        internal Resources(DisplayMetrics displayMetrics)
        {
            DisplayMetrics = displayMetrics;
        }

        public DisplayMetrics DisplayMetrics { get; }

        /// <summary>The id of the resource of that name and type ("drawable", "id", "layout"), or 0.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // defPackage is ignored, and every loaded assembly's table is searched. The name is
            // matched only as a bare entry name, whereas Android also accepts the
            // "package:type/entry" form and looks only in the given package.
            return Table().FirstOrDefault(r => r.Type == defType && r.Name == name)?.Id ?? 0;
        }

        public Drawable GetDrawable(int id)
        {
            // This always gives a BitmapDrawable from a PNG decode, so a file BitmapFactory cannot
            // decode gives one holding a null bitmap. Android also inflates XML drawables and
            // decodes other image formats.
            using (var stream = Open(id, "drawable"))
                return new BitmapDrawable(this, BitmapFactory.DecodeStream(stream));
        }

        internal XDocument GetLayout(int id)
        {
            using (var stream = Open(id, "layout"))
                return XDocument.Load(stream);
        }

        private Stream Open(int id, string type)
        {
            var entry = Table().FirstOrDefault(r => r.Type == type && r.Id == id)
                ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            var file = entry.Assembly.GetManifestResourceNames().FirstOrDefault(n => n.StartsWith("Resources/" + type + "/" + entry.Name + "."))
                ?? throw new NotFoundException("Resource file for " + type + "/" + entry.Name);
            return entry.Assembly.GetManifestResourceStream(file);
        }

        /// <summary>The entries of every loaded assembly; an assembly's Resource ids are constants, so each is read once.</summary>
        private static IEnumerable<Entry> Table()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => tables.GetOrAdd(a, Entries));
        }

        private static List<Entry> Entries(Assembly assembly)
        {
            var entries = new List<Entry>();
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (var resource in types.Where(t => t.Name == "Resource" && !t.IsNested))
            {
                foreach (var nested in resource.GetNestedTypes())
                {
                    foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        entries.Add(new Entry(assembly, nested.Name.ToLowerInvariant(), field.Name, (int)field.GetValue(null)));
                }
            }
            return entries;
        }

        private sealed class Entry
        {
            internal Entry(Assembly assembly, string type, string name, int id)
            {
                Assembly = assembly;
                Type = type;
                Name = name;
                Id = id;
            }

            internal Assembly Assembly { get; }

            internal string Type { get; }

            internal string Name { get; }

            internal int Id { get; }
        }

        public class NotFoundException : Android.Util.AndroidException
        {
            public NotFoundException(string message)
                : base("android/content/res/Resources$NotFoundException", message)
            {
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 0x1,
        Gids = 0x100,
    }

    public partial class PackageInfo : Java.Lang.Object
    {
        internal PackageInfo(string packageName)
        {
            PackageName = packageName;
        }

        public string PackageName { get; }
    }

    /// <summary>A component that can take an intent.</summary>
    public partial class ResolveInfo : Java.Lang.Object
    {
        internal ResolveInfo(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }

    /// <summary>What is installed on the phone and what its hardware has.</summary>
    public partial class PackageManager : Java.Lang.Object
    {
        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureMicrophone = "android.hardware.microphone";
        public const string FeatureTelephony = "android.hardware.telephony";
        public const string FeatureFingerprint = "android.hardware.fingerprint";

        internal PackageManager()
        {
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // flags are ignored, and the PackageInfo carries only the package name. Android fills
            // in activities and gids when those flags are asked for.
            if (!Phone.Current.InstalledPackages.Contains(packageName))
                throw new NameNotFoundException(packageName);
            return new PackageInfo(packageName);
        }

        public bool HasSystemFeature(string name)
        {
            return Phone.Current.Features.Contains(name);
        }

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var handler = Phone.Current.ActivityFor(intent);
            return handler == null ? new List<ResolveInfo>() : new List<ResolveInfo> { new ResolveInfo(handler) };
        }

        /// <summary>The phone runs no services that take intents.</summary>
        public IList<ResolveInfo> QueryIntentServices(Intent intent, PackageInfoFlags flags)
        {
            return new List<ResolveInfo>();
        }

        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException(string name)
                : base("android/content/pm/PackageManager$NameNotFoundException", name)
            {
            }
        }
    }
}

namespace Android.Util
{
    public class AndroidException : Java.Lang.Throwable
    {
        public AndroidException(string javaClassName, string message)
            : base(javaClassName, message)
        {
        }
    }
}

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public string Scheme => text.Contains(":") ? text.Substring(0, text.IndexOf(':')) : null;

        public string SchemeSpecificPart => text.Contains(":") ? text.Substring(text.IndexOf(':') + 1) : text;

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString() => text;
    }
}

namespace Java.IO
{
    public interface ISerializable
    {
    }
}

namespace Java.Util
{
    public partial class Locale : Java.Lang.Object, Java.IO.ISerializable
    {
        private readonly string tag;

        private Locale(string tag)
        {
            this.tag = tag;
        }

        /// <summary>The phone's language.</summary>
        public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentCulture.Name.Length > 0 ? System.Globalization.CultureInfo.CurrentCulture.Name.Replace('-', '_') : "en_US");

        public override string ToString() => tag;
    }
}

namespace Android
{
    /// <summary>The platform's own resources.</summary>
    public partial class Resource
    {
        public partial class Layout
        {
            public const int SimpleListItemSingleChoice = 0x01090010;
        }
    }
}

namespace Android.Content
{
    public partial class ActivityNotFoundException : Java.Lang.Throwable
    {
        public ActivityNotFoundException(string message)
            : base("android/content/ActivityNotFoundException", message)
        {
        }
    }
}
