// Stand-in for the maker's Ac.Mui localization library. Each add-in ships a strings file beside its
// assembly, "<AssemblyName>.strings.txt" (English) or "<AssemblyName>.strings.<language>.txt",
// with one "key=text" a line; a key with no text falls back to the default the caller gives.
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Ac.Mui
{
    public static class Localization
    {
        private static readonly Dictionary<string, Dictionary<string, string>> Loaded =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        private static string _language = "en";

        /// <summary>Two-letter language code; changing it drops the strings read so far.</summary>
        public static string Language
        {
            get => _language;
            set
            {
                _language = string.IsNullOrEmpty(value) ? "en" : value;
                lock (Loaded) Loaded.Clear();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key) => GetString(Assembly.GetCallingAssembly(), key, key);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, string defaultValue) => GetString(Assembly.GetCallingAssembly(), key, defaultValue);

        /// <summary>The text of the key with the arguments put into its {0}, {1}, ... places.</summary>
        public static string GetString(string key, string[] args) => string.Format(GetString(Assembly.GetCallingAssembly(), key, key), (object[])args);

        public static string GetString(Assembly assembly, string key, string defaultValue)
        {
            if (key != null && StringsOf(assembly).TryGetValue(key, out var text))
                return text;
            return defaultValue;
        }

        /// <summary>Sets the text of the container and every control in it whose name is a key.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetControlsText(Control container)
        {
            var strings = StringsOf(Assembly.GetCallingAssembly());
            SetText(container, strings);
        }

        private static void SetText(Control control, Dictionary<string, string> strings)
        {
            if (!string.IsNullOrEmpty(control.Name) && strings.TryGetValue(control.Name, out var text))
                control.Text = text;
            foreach (Control child in control.Controls)
                SetText(child, strings);
        }

        private static Dictionary<string, string> StringsOf(Assembly assembly)
        {
            string name = assembly.GetName().Name;
            lock (Loaded)
            {
                if (!Loaded.TryGetValue(name, out var strings))
                {
                    strings = new Dictionary<string, string>();
                    string folder = Path.GetDirectoryName(assembly.Location) ?? "";
                    foreach (string file in new[] { $"{name}.strings.txt", $"{name}.strings.{_language}.txt" })
                    {
                        string path = Path.Combine(folder, file);
                        if (file.EndsWith(".en.txt") || !File.Exists(path)) continue;
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int split = line.IndexOf('=');
                            if (split > 0 && !line.StartsWith("#"))
                                strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Replace("\\n", "\n");
                        }
                    }
                    Loaded[name] = strings;
                }
                return strings;
            }
        }
    }
}
