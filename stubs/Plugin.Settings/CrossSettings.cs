// Stand-in for the Xam.Plugins.Settings package (not served here): string values by key, kept in
// a JSON file the way a phone keeps its app preferences. The file is CrossSettings.FilePath, or the
// PLUGIN_SETTINGS_FILE environment variable, or brilebex/settings.json in the user's config folder
// (~/.config, or XDG_CONFIG_HOME).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// This stub has only string values, with no fileName argument and no Remove, Clear or
    /// Contains; the real plugin's ISettings also has overloads for bool, int, long, double,
    /// DateTime and other types.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    public static class CrossSettings
    {
        private static string filePath;

        public static string FilePath
        {
            get
            {
                return filePath
                    ?? Environment.GetEnvironmentVariable("PLUGIN_SETTINGS_FILE")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "brilebex", "settings.json");
            }
            set { filePath = value; }
        }

        public static ISettings Current { get; } = new FileSettings();
    }

    internal class FileSettings : ISettings
    {
        private readonly object gate = new object();

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (gate)
            {
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                values.TryGetValue(key, out var old);
                values[key] = value;
                var path = CrossSettings.FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
                return old != value;
            }
        }

        private static Dictionary<string, string> Load()
        {
            var path = CrossSettings.FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }
    }
}
