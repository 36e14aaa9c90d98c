using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;


namespace BraroLia.Localization
{
    /// <summary>
    /// Holds the localization table of StreamingAssets/Localization.json: for each key, its text per
    /// language code. LANRIDORTextLocalizator reads it through Instance.
    /// </summary>
    public class LANRIDORLocalization : MonoBehaviour
    {
        public static LANRIDORLocalization Instance;

        public Languages language;

        private Dictionary<string, Dictionary<string, string>> table;


        void Awake()
        {
            Instance = this;
            string json = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Localization.json"));
            table = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(json);
        }


        /// <summary>
        /// The key's text in the current language, or string.Empty where the key or that text is
        /// missing.
        /// </summary>
        public string GetText(string key)
        {
            Dictionary<string, string> texts;
            string text;
            if (table.TryGetValue(key, out texts) && texts.TryGetValue(language.ToString(), out text))
                return text;
            return string.Empty;
        }
    }
}
