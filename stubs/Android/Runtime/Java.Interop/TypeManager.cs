// Stand-in for Xamarin.Android's Java.Interop.TypeManager: the map from a Java class name to its
// managed type. A binding registers one lookup per Java package (its __TypeRegistrations); a lookup
// searches a table of "java/Name:Managed.Name" entries. RegisterAppPackages is what Android's runtime
// does at start: it registers the packages of every app assembly that has __TypeRegistrations.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;

namespace Java.Interop
{
    public static class TypeManager
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, List<Converter<string, Type>>> packageLookups =
            new Dictionary<string, List<Converter<string, Type>>>();
        static bool appPackagesRegistered;

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            lock (gate)
            {
                for (int i = 0; i < packages.Length; i++)
                {
                    if (!packageLookups.TryGetValue(packages[i], out var list))
                    {
                        packageLookups[packages[i]] = list = new List<Converter<string, Type>>();
                    }
                    list.Add(lookups[i]);
                }
            }
        }

        // Binary search of a table kept in ordinal order of its Java names; gives the managed name.
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            int low = 0;
            int high = mappings.Length - 1;
            while (low <= high)
            {
                int middle = low + (high - low) / 2;
                int colon = mappings[middle].IndexOf(':');
                int order = mappings[middle].AsSpan(0, colon).CompareTo(javaType.AsSpan(), StringComparison.Ordinal);
                if (order == 0)
                {
                    return mappings[middle].Substring(colon + 1);
                }
                if (order < 0)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle - 1;
                }
            }
            return null;
        }

        // The managed type of a Java class ("com/symbol/emdk/EMDKManager"), or null when no lookup
        // registered for its package knows it.
        public static Type GetJavaToManagedType(string className)
        {
            int slash = className.LastIndexOf('/');
            string package = slash < 0 ? "" : className.Substring(0, slash);
            List<Converter<string, Type>> lookups;
            lock (gate)
            {
                if (!packageLookups.TryGetValue(package, out var registered))
                {
                    return null;
                }
                lookups = registered.ToList();
            }
            return lookups.Select(lookup => lookup(className)).FirstOrDefault(type => type != null);
        }

        // Called once by the device at start: every assembly beside the app that defines
        // Java.Interop.__TypeRegistrations gets its RegisterPackages() called.
        public static void RegisterAppPackages()
        {
            lock (gate)
            {
                if (appPackagesRegistered)
                {
                    return;
                }
                appPackagesRegistered = true;
                foreach (string path in Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Where(DefinesTypeRegistrations))
                {
                    Assembly.LoadFrom(path).GetType("Java.Interop.__TypeRegistrations")
                        .GetMethod("RegisterPackages", BindingFlags.Public | BindingFlags.Static)
                        .Invoke(null, null);
                }
            }
        }

        static bool DefinesTypeRegistrations(string path)
        {
            try
            {
                using (var pe = new PEReader(File.OpenRead(path)))
                {
                    if (!pe.HasMetadata)
                    {
                        return false;
                    }
                    var metadata = pe.GetMetadataReader();
                    return metadata.TypeDefinitions.Select(metadata.GetTypeDefinition).Any(type =>
                        metadata.StringComparer.Equals(type.Name, "__TypeRegistrations")
                        && metadata.StringComparer.Equals(type.Namespace, "Java.Interop"));
                }
            }
            catch (BadImageFormatException)
            {
                return false;
            }
        }
    }
}
