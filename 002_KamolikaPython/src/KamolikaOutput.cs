/*
 * Plain data holder with one value per generation field. The languages default to two-letter
 * codes, the Is_ flags are integers set to 0 or 1, and MaxToken starts at 1024.
 */
namespace Kamolika.Python
{
    public class KamolikaOutput
    {
        public object[] Logs { get; set; }
        public string SeedText { get; set; } = "";
        public string PromptText { get; set; } = "";
        public string SourceLanguage { get; set; } = "bn";
        public string TargetLanguage { get; set; } = "bn";
        public int Is_Translated { get; set; } = 0;
        public int Is_Prompt_Required { get; set; } = 0;
        public string PromptLanguage { get; set; } = "en";
        public string TranslatedSeed { get; set; } = "";
        public int Is_Rhyme { get; set; } = 1;
        public string GeneratedText { get; set; } = "";
        public int MaxToken { get; set; } = 1024;
    }
}
