/*
 * Declares a text-generation service with synchronous and asynchronous calls whose input_token
 * defaults to "Write a poem". It also declares a template enum where None through Obituary take 0
 * to 5.
 */
using System.Threading.Tasks;

namespace Kamolika.Python
{
    public interface IGPT4Service
    {
        string DebugLine(string line);
        string Ping(string line);
        Task<string> GenerateTextByFreeformPromptAsync(string prompt);
        Task<KamolikaOutput> GenerateBanglaByEnglishPromptAsync(string prompt, string input_token = "Write a poem");

        KamolikaOutput GenerateBanglaByEnglishPrompt(string prompt, string input_token = "Write a poem");
    }


    public enum LiteratureTemplateType
    {
        None,
        Freeform,
        Prose,
        Story,
        Article,
        Obituary,
        Poem = 100,
        Play = 200


    }
}
