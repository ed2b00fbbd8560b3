/*
 * Persists connection and user values in the Plugin.Settings key-value store. Each property is
 * keyed by its own name through nameof, and an unset string reads back as empty, except UserName.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace BrileBex.Common.Helpers
{
    /// <summary>
    /// The app's stored settings. ConnectionSettings saves the server URL as MobileWebApiUrl, and
    /// ShortServiceUrl reads that same value.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Resolved on every access, so each getter and setter goes straight to the platform store
        /// and this class keeps no cached copy.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        public static string MobileWebApiUrl
        {
            // The key is the property name, so renaming the property changes the key and values
            // saved under the old name are no longer found.
            get { return AppSettings.GetValueOrDefault(nameof(MobileWebApiUrl), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(MobileWebApiUrl), value); }
        }

        public static string ShortServiceUrl
        {
            // An alias: reading or writing it touches the MobileWebApiUrl key, so the two can
            // never differ.
            get { return MobileWebApiUrl; }
            set { MobileWebApiUrl = value; }
        }

        public static string AuthenticateUrl
        {
            get { return AppSettings.GetValueOrDefault(nameof(AuthenticateUrl), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(AuthenticateUrl), value); }
        }

        public static string RefreshTokenUrl
        {
            get { return AppSettings.GetValueOrDefault(nameof(RefreshTokenUrl), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(RefreshTokenUrl), value); }
        }

        public static string SystemVersion
        {
            get { return AppSettings.GetValueOrDefault(nameof(SystemVersion), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(SystemVersion), value); }
        }

        public static string UserName
        {
            // With nothing stored this returns the literal "Username" rather than an empty string.
            get { return AppSettings.GetValueOrDefault(nameof(UserName), "Username"); }
            set { AppSettings.AddOrUpdateValue(nameof(UserName), value); }
        }
    }
}
