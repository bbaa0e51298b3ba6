// Stand-in for the mod loader (BepInEx) written for this project: configuration entries and the .cfg text file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BepInEx.Configuration
{
    public sealed class ConfigDefinition : IEquatable<ConfigDefinition>
    {
        public ConfigDefinition(string section, string key)
        {
            if (section == null || section.IndexOfAny(new[] { '\n', '\r' }) >= 0)
                throw new ArgumentException("Invalid section name: " + section, nameof(section));
            if (string.IsNullOrWhiteSpace(key) || key.IndexOfAny(new[] { '=', '\n', '\r' }) >= 0 || key.TrimStart()[0] is '#' or '[')
                throw new ArgumentException("Invalid key name: " + key, nameof(key));
            Section = section.Trim();
            Key = key.Trim();
        }

        public string Section { get; }
        public string Key { get; }

        public bool Equals(ConfigDefinition other) => other is not null && Section == other.Section && Key == other.Key;
        public override bool Equals(object obj) => Equals(obj as ConfigDefinition);
        public override int GetHashCode() => HashCode.Combine(Section, Key);
        public override string ToString() => Section + "." + Key;
    }

    public class ConfigDescription
    {
        public ConfigDescription(string description, AcceptableValueBase acceptableValues = null, params object[] tags)
        {
            Description = description ?? "";
            AcceptableValues = acceptableValues;
            Tags = tags ?? Array.Empty<object>();
        }

        public string Description { get; }
        public AcceptableValueBase AcceptableValues { get; }
        public object[] Tags { get; }
    }

    public abstract class AcceptableValueBase
    {
        public abstract object Clamp(object value);
        public abstract string ToDescriptionString();
    }

    public abstract class ConfigEntryBase
    {
        protected internal ConfigEntryBase(ConfigFile configFile, ConfigDefinition definition, Type settingType,
            object defaultValue, ConfigDescription description)
        {
            ConfigFile = configFile;
            Definition = definition;
            SettingType = settingType;
            Description = description ?? new ConfigDescription("");
            DefaultValue = ClampValue(defaultValue);
        }

        public ConfigFile ConfigFile { get; }
        public ConfigDefinition Definition { get; }
        public ConfigDescription Description { get; }
        public Type SettingType { get; }
        public object DefaultValue { get; }
        public abstract object BoxedValue { get; set; }

        public event EventHandler SettingChanged;

        public string GetSerializedValue() => ValueText.Serialize(BoxedValue, SettingType);

        protected object ClampValue(object value) => Description.AcceptableValues?.Clamp(value) ?? value;

        protected void OnSettingChanged(object sender)
        {
            SettingChanged?.Invoke(sender, EventArgs.Empty);
            ConfigFile.OnSettingChanged();
        }

        internal void WriteTo(TextWriter w)
        {
            if (Description.Description.Length > 0)
                foreach (string line in Description.Description.Replace("\r\n", "\n").Split('\n'))
                    w.WriteLine("## " + line);
            w.WriteLine("# Setting type: " + SettingType.Name);
            w.WriteLine("# Default value: " + ValueText.Serialize(DefaultValue, SettingType));
            if (Description.AcceptableValues != null)
                w.WriteLine(Description.AcceptableValues.ToDescriptionString());
            else if (SettingType.IsEnum)
                w.WriteLine("# Acceptable values: " + string.Join(", ", Enum.GetNames(SettingType)));
            w.WriteLine(Definition.Key + " = " + GetSerializedValue());
        }
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        private T _value;

        internal ConfigEntry(ConfigFile configFile, ConfigDefinition definition, T defaultValue, ConfigDescription description)
            : base(configFile, definition, typeof(T), defaultValue, description) => _value = (T)DefaultValue;

        public T Value
        {
            get => _value;
            set
            {
                T clamped = (T)ClampValue(value);
                // The change and its save are one step, so a reload on another thread comes before or after both.
                lock (ConfigFile._io)
                {
                    if (Equals(_value, clamped)) return;
                    _value = clamped;
                    OnSettingChanged(this);
                }
            }
        }

        public override object BoxedValue
        {
            get => Value;
            set => Value = value is T t ? t : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        internal void SetQuietly(object value) => _value = (T)ClampValue(value);

        public override string ToString() => Definition + " = " + GetSerializedValue();
    }

    internal static class ValueText
    {
        public static bool Supports(Type t) =>
            t == typeof(string) || t == typeof(bool) || t.IsEnum || t == typeof(decimal) ||
            (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr));

        public static string Serialize(object value, Type t)
        {
            if (t == typeof(string)) return Escape((string)value ?? "");
            if (t == typeof(bool)) return (bool)value ? "true" : "false";
            if (t.IsEnum) return value.ToString();
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static object Deserialize(string text, Type t)
        {
            if (t == typeof(string)) return Unescape(text);
            text = text.Trim();
            if (t == typeof(bool)) return bool.Parse(text);
            if (t.IsEnum) return Enum.Parse(t, text, true);
            return Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }

        private static string Escape(string s) =>
            s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");

        private static string Unescape(string s)
        {
            StringBuilder sb = new(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c switch { 'n' => "\n", 'r' => "\r", 't' => "\t", '\\' => "\\", _ => "\\" + c });
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// This stub has no file-level SettingChanged or ConfigReloaded events and is only enumerable,
    /// whereas BepInEx's ConfigFile raises those events and also offers dictionary access.
    /// </summary>
    public class ConfigFile : IEnumerable<KeyValuePair<ConfigDefinition, ConfigEntryBase>>
    {
        internal readonly object _io = new();
        private readonly Dictionary<ConfigDefinition, ConfigEntryBase> _entries = new();
        private Dictionary<ConfigDefinition, string> _orphans = new();
        private readonly BepInPlugin _owner;
        private bool _reloading;

        public ConfigFile(string configPath, bool saveOnInit) : this(configPath, saveOnInit, null) { }

        public ConfigFile(string configPath, bool saveOnInit, BepInPlugin ownerMetadata)
        {
            ConfigFilePath = Path.GetFullPath(configPath);
            _owner = ownerMetadata;
            if (File.Exists(ConfigFilePath)) _orphans = Parse(File.ReadAllLines(ConfigFilePath), false);
            if (saveOnInit) Save();
        }

        public string ConfigFilePath { get; }
        public bool SaveOnConfigSet { get; set; } = true;

        public ConfigEntryBase this[ConfigDefinition key] { get { lock (_io) return _entries[key]; } }

        public IEnumerator<KeyValuePair<ConfigDefinition, ConfigEntryBase>> GetEnumerator()
        {
            lock (_io) return _entries.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) =>
            Bind(new ConfigDefinition(section, key), defaultValue, new ConfigDescription(description));

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription = null) =>
            Bind(new ConfigDefinition(section, key), defaultValue, configDescription);

        /// <summary>
        /// Only strings, booleans, enums, decimal and primitive numbers pass in this stub; BepInEx
        /// also accepts Unity colors, vectors, quaternions and KeyboardShortcut through its type
        /// converters, and those types throw here.
        /// </summary>
        public ConfigEntry<T> Bind<T>(ConfigDefinition definition, T defaultValue, ConfigDescription configDescription = null)
        {
            if (!ValueText.Supports(typeof(T)))
                throw new ArgumentException($"Type {typeof(T)} is not supported by the config system");
            lock (_io)
            {
                if (_entries.TryGetValue(definition, out ConfigEntryBase existing))
                    return existing as ConfigEntry<T> ?? throw new ArgumentException(
                        $"{definition} is already bound with type {existing.SettingType.Name}");

                ConfigEntry<T> entry = new(this, definition, defaultValue, configDescription);
                _entries[definition] = entry;
                if (_orphans.Remove(definition, out string text))
                {
                    // A saved value that does not parse is dropped silently and the default stays;
                    // BepInEx also keeps the default but logs a warning.
                    try { entry.SetQuietly(ValueText.Deserialize(text, typeof(T))); }
                    catch (Exception) { }
                }
                if (SaveOnConfigSet) Save();
                return entry;
            }
        }

        public void Save()
        {
            lock (_io)
            {
                StringWriter w = new() { NewLine = "\n" };
                if (_owner != null)
                {
                    w.WriteLine($"## Settings file was created by plugin {_owner.Name} v{_owner.Version}");
                    w.WriteLine($"## Plugin GUID: {_owner.GUID}");
                    w.WriteLine();
                }

                var items = _entries.Select(e => (def: e.Key, entry: e.Value, raw: (string)null))
                    .Concat(_orphans.Select(o => (def: o.Key, entry: (ConfigEntryBase)null, raw: o.Value)));
                foreach (var section in items.GroupBy(x => x.def.Section).OrderBy(g => g.Key, StringComparer.Ordinal))
                {
                    w.WriteLine($"[{section.Key}]");
                    w.WriteLine();
                    foreach (var item in section.OrderBy(x => x.def.Key, StringComparer.Ordinal))
                    {
                        if (item.entry != null) item.entry.WriteTo(w);
                        else w.WriteLine(item.def.Key + " = " + item.raw);
                        w.WriteLine();
                    }
                }

                string dir = Path.GetDirectoryName(ConfigFilePath);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllText(ConfigFilePath, w.ToString());
            }
        }

        /// <summary>
        /// BepInEx skips lines that are not Key = Value and logs a warning for a value that fails
        /// to parse. This stub throws a FormatException for either, before any entry has changed.
        /// </summary>
        public void Reload()
        {
            lock (_io)
            {
                Dictionary<ConfigDefinition, string> parsed = Parse(File.ReadAllLines(ConfigFilePath), true);
                List<(ConfigEntryBase entry, object value)> values = new();
                Dictionary<ConfigDefinition, string> orphans = new();
                foreach (KeyValuePair<ConfigDefinition, string> pair in parsed)
                {
                    if (!_entries.TryGetValue(pair.Key, out ConfigEntryBase entry)) { orphans[pair.Key] = pair.Value; continue; }
                    try { values.Add((entry, ValueText.Deserialize(pair.Value, entry.SettingType))); }
                    catch (Exception ex)
                    {
                        throw new FormatException(
                            $"{ConfigFilePath}: value '{pair.Value}' of {pair.Key} is not a valid {entry.SettingType.Name}", ex);
                    }
                }

                _orphans = orphans;
                _reloading = true;
                try
                {
                    foreach ((ConfigEntryBase entry, object value) in values) entry.BoxedValue = value;
                }
                finally { _reloading = false; }
            }
        }

        internal void OnSettingChanged()
        {
            if (!SaveOnConfigSet) return;
            lock (_io)
                if (!_reloading) Save();
        }

        private Dictionary<ConfigDefinition, string> Parse(string[] lines, bool strict)
        {
            Dictionary<ConfigDefinition, string> result = new();
            string section = "";
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith('#')) continue;
                if (line.StartsWith('[') && line.EndsWith(']'))
                {
                    section = line[1..^1].Trim();
                    continue;
                }

                int eq = line.IndexOf('=');
                if (eq > 0 && line[..eq].Trim() is { Length: > 0 } key && key[0] != '[')
                {
                    result[new ConfigDefinition(section, key)] = line[(eq + 1)..].Trim();
                    continue;
                }

                if (strict)
                    throw new FormatException($"{ConfigFilePath}, line {i + 1}: '{line}' is neither a [Section] nor Key = Value");
            }
            return result;
        }
    }
}
