using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZaldaRo.Word.Config
{
    /// <summary>
    /// The settings of Lipika as plain JSON. A new one holds the defaults: the local backend and
    /// the store in the current folder.
    /// </summary>
    public class ConfigOption
    {
        /// <summary>
        /// The file that Read read and that Write writes.
        /// </summary>
        [JsonIgnore]
        public string FileName { get; set; } = "lipika.json";
        public DateTime Updated { get; set; } = DateTime.Now;
        public string ZaldaRoServiceUrl { get; set; } = "";
        public string LipikaBackend { get; set; } = "Local";
        public Dictionary<string, string> Settings { get; set; } = new Dictionary<string, string>
        {
            ["CorpusLocation"] = ".",
            ["Workspace"] = ""
        };

        /// <summary>
        /// "" for a key that is not set.
        /// </summary>
        public string GetSetting(string key)
        {
            return this.Settings.TryGetValue(key, out string value) ? value : "";
        }

        public bool GetBoolean(string key)
        {
            return bool.TryParse(this.GetSetting(key), out bool value) && value;
        }

        /// <summary>
        /// Reads the file, "" meaning lipika.json in the current folder; a missing file gives the
        /// defaults.
        /// </summary>
        public static ConfigOption Read(string file)
        {
            string name = string.IsNullOrEmpty(file) ? "lipika.json" : file;
            ConfigOption option = File.Exists(name) ? JsonSerializer.Deserialize<ConfigOption>(File.ReadAllText(name)) : new ConfigOption();
            option.FileName = name;
            return option;
        }

        public static void Write(ConfigOption option)
        {
            File.WriteAllText(option.FileName, JsonSerializer.Serialize(option, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
