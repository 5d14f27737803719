/*
 * Selectable interface language, pairing a display name with a language-region culture code.
 */
using System.Collections.Generic;

namespace LandaTo.Models
{
    public class PluginLanguage
    {
        public string Name { get; set; }
        public string Code { get; set; }

        public PluginLanguage(string name, string code)
        {
            this.Name = name;
            this.Code = code;
        }

        /// <summary>
        /// Builds a new list on every call, so callers may change it without affecting others;
        /// entries always come in this fixed order of seven.
        /// </summary>
        public static List<PluginLanguage> GetLanguages()
        {
            return new List<PluginLanguage>()
            {
                new PluginLanguage("Türkçe", "tr-TR"),
                new PluginLanguage("English", "en-US"),
                new PluginLanguage("Pусский", "ru-RU"),
                new PluginLanguage("Français", "fr-FR"),
                new PluginLanguage("Deutch", "de-DE"),
                new PluginLanguage("Español", "es-ES"),
                new PluginLanguage("العربية", "ar-SA"),
            };
        }
    }
}
