// Replacement of the LocalizationManager library, written from its callers in this project:
// adds the calling plug-in's embedded English translations to the host game's Localization.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using YamlDotNet.Serialization;

namespace LocalizationManager
{
    public static class Localizer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Load() => Load(Assembly.GetCallingAssembly());

        public static void Load(Assembly assembly)
        {
            IDeserializer yaml = new DeserializerBuilder().Build();
            foreach (string resource in assembly.GetManifestResourceNames().Where(n => n.EndsWith("translations.English.yml")))
            {
                using StreamReader reader = new(assembly.GetManifestResourceStream(resource)!);
                Dictionary<string, string> words = yaml.Deserialize<Dictionary<string, string>>(reader) ?? new();
                foreach (KeyValuePair<string, string> word in words)
                    Localization.instance.AddWord(word.Key, word.Value ?? "");
            }
        }
    }
}
