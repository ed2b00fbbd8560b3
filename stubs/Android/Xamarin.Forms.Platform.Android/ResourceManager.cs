// Stand-in for Xamarin.Forms.Platform.Android's ResourceManager: finds an image's drawable in the
// app's generated Resource class, as Forms does for a FileImageSource.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms.Platform.Android
{
    public static partial class ResourceManager
    {
        public static Type DrawableClass { get; set; }

        public static void Init(Assembly mainAssembly)
        {
            var resource = mainAssembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Drawable") != null);
            DrawableClass = resource?.GetNestedType("Drawable");
        }

        /// <summary>The drawable's id for a file name such as "menu.png", or 0 when the app has no such drawable.</summary>
        public static int GetDrawableByName(string name)
        {
            if (DrawableClass == null || string.IsNullOrEmpty(name))
                return 0;
            var field = DrawableClass.GetField(Path.GetFileNameWithoutExtension(name).ToLowerInvariant(), BindingFlags.Public | BindingFlags.Static);
            return field == null ? 0 : (int)field.GetValue(null);
        }
    }
}
