/*
 * Maps the Options window's values onto a ConfigOption as extension getter and setter pairs. The
 * backend and service url go to typed properties, and every other value goes to the Settings
 * dictionary as a string. Getters read through GetSetting, so an unset key reads as "" and the
 * numeric getters read it as 0. Setters only change the object in memory; nothing reaches disk
 * until ConfigOption.Write is called.
 */
using ZaldaRo.Word.Config;

namespace Lipika.NET48.Keyboard.GUI
{
    /// <summary>
    /// The values of the Options window, each read and written on the ConfigOption key that the
    /// rest of the program reads.
    /// </summary>
    public static class ConfigurationExtension
    {
        /// <summary>
        /// The key code of F6, the default toggle key.
        /// </summary>
        private const int F6 = 117;

        /// <summary>
        /// These two are real properties of ConfigOption, so they serialize as top-level JSON
        /// fields rather than as entries under Settings.
        /// </summary>
        public static string GetLipikaBackend(this ConfigOption option) => option.LipikaBackend;
        public static void SetLipikaBackend(this ConfigOption option, string value) => option.LipikaBackend = value;
        public static string GetZaldaRoServiceUrl(this ConfigOption option) => option.ZaldaRoServiceUrl;
        public static void SetZaldaRoServiceUrl(this ConfigOption option, string value) => option.ZaldaRoServiceUrl = value;
        /// <summary>
        /// From here on values live in Settings; the indexer adds a missing key or replaces an
        /// existing one, so a setter works on a fresh ConfigOption too.
        /// </summary>
        public static string GetWordBackend(this ConfigOption option) => option.GetSetting("WordBackend");
        public static void SetWordBackend(this ConfigOption option, string value) => option.Settings["WordBackend"] = value;
        public static string GetPythonHome(this ConfigOption option) => option.GetSetting("PythonHome");
        public static void SetPythonHome(this ConfigOption option, string value) => option.Settings["PythonHome"] = value;
        /// <summary>
        /// ClientId and ClientSecret are held in Settings like any other key and are written out
        /// with the rest by ConfigOption.Write.
        /// </summary>
        public static string MaskedProperty_GetClientId(this ConfigOption option) => option.GetSetting("ClientId");
        public static void MaskedProperty_SetClientId(this ConfigOption option, string value) => option.Settings["ClientId"] = value;
        public static string MaskedProperty_GetClientSecret(this ConfigOption option) => option.GetSetting("ClientSecret");
        public static void MaskedProperty_SetClientSecret(this ConfigOption option, string value) => option.Settings["ClientSecret"] = value;

        public static string Keyboard_GetLogPath(this ConfigOption option) => option.GetSetting("LogPath");
        public static void Keyboard_SetLogPath(this ConfigOption option, string value) => option.Settings["LogPath"] = value;

        /// <summary>
        /// The key code, whether a modifier goes with it and whether Alt does.
        /// </summary>
        public static object[] Keyboard_GetToggleKeyArray(this ConfigOption option)
        {
            // A missing or unparsable ToggleKey comes back from GetInt as 0, which is replaced by
            // F6, so a stored key code of 0 also reads back as F6.
            int key = GetInt(option, "ToggleKey");
            // The order is fixed as [key, modifier, alt], a boxed int followed by two bools, so
            // callers must cast by position; a flag that is missing or not parsable as a bool
            // reads as false.
            return new object[] { key == 0 ? F6 : key, option.GetBoolean("ToggleModifier"), option.GetBoolean("ToggleAlt") };
        }

        public static void Keyboard_SetToggleKey(this ConfigOption option, int key, bool modifier, bool alt)
        {
            // bool.ToString writes "True" or "False", which bool.TryParse in GetBoolean reads
            // back; all three keys are written together, so the toggle is replaced as a whole.
            option.Settings["ToggleKey"] = key.ToString();
            option.Settings["ToggleModifier"] = modifier.ToString();
            option.Settings["ToggleAlt"] = alt.ToString();
        }

        public static string Generative_GetWordProvider(this ConfigOption option) => option.GetSetting("WordProvider");
        public static void Generative_SetWordProvider(this ConfigOption option, string value) => option.Settings["WordProvider"] = value;
        public static string Generative_GetTextGenerator(this ConfigOption option) => option.GetSetting("TextGenerator");
        public static void Generative_SetTextGenerator(this ConfigOption option, string value) => option.Settings["TextGenerator"] = value;
        /// <summary>
        /// Integers are stored as decimal strings and read back through GetInt, e.g. "250" gives
        /// 250 while "" or "abc" gives 0.
        /// </summary>
        public static int Generative_GetTotalWordsCount(this ConfigOption option) => GetInt(option, "TotalWordsCount");
        public static void Generative_SetTotalWordsCount(this ConfigOption option, int value) => option.Settings["TotalWordsCount"] = value.ToString();
        public static int Generative_GetKeyPressWaitMilli(this ConfigOption option) => GetInt(option, "KeyPressWaitMilli");
        public static void Generative_SetPressWaitMilli(this ConfigOption option, int value) => option.Settings["KeyPressWaitMilli"] = value.ToString();
        public static int Generative_GetNextWordCount(this ConfigOption option) => GetInt(option, "NextWordCount");
        public static void Generative_SetNextWordCount(this ConfigOption option, int value) => option.Settings["NextWordCount"] = value.ToString();

        /// <summary>
        /// A new ConfigOption starts these two at "." and "", so they return those values until
        /// something sets them.
        /// </summary>
        public static string WordManager_GetCorpusLocation(this ConfigOption option) => option.GetSetting("CorpusLocation");
        public static void WordManager_SetCorpusLocation(this ConfigOption option, string value) => option.Settings["CorpusLocation"] = value;
        public static string WordManager_GetWorkspace(this ConfigOption option) => option.GetSetting("Workspace");
        public static void WordManager_SetWorkspace(this ConfigOption option, string value) => option.Settings["Workspace"] = value;

        /// <summary>
        /// Every int getter here shares this helper, so empty, missing and invalid values all read
        /// the same way, as 0.
        /// </summary>
        private static int GetInt(ConfigOption option, string key)
        {
            return int.TryParse(option.GetSetting(key), out int value) ? value : 0;
        }
    }

    /// <summary>
    /// No accessor above reads these keys; they are names to pass to GetSetting or GetBoolean.
    /// </summary>
    public static class SettingConstant
    {
        public static class Generative
        {
            public const string AIEnabled = "AIEnabled";
            public const string TestEnabled = "TestEnabled";
        }
    }

    /// <summary>
    /// Where the text and the words come from; "Python" writes through the Kamolika runtime.
    /// </summary>
    public enum LocationType
    {
        /// <summary>
        /// Local is listed first and so is the enum's default (0) value.
        /// </summary>
        Local,
        Python
    }
}
