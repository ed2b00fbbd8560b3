// Stand-in for Xamarin.Forms.Platform.Android's ResourceManager: finds an image's drawable among the
// app's resources, as Forms does for a FileImageSource.
using System.IO;

namespace Xamarin.Forms.Platform.Android
{
    public static partial class ResourceManager
    {
        /// <summary>The drawable's id for a file name such as "menu.png", or 0 when the app has no such drawable.</summary>
        public static int GetDrawableByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return 0;
            return Forms.Context.Resources.GetIdentifier(Path.GetFileNameWithoutExtension(name).ToLowerInvariant(), "drawable", null);
        }
    }
}
