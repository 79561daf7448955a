/*
 * Wraps one Python module as a C# text-generation service. The constructor readies the
 * configuration, builds the module, hands it a console logging delegate and sends a startup
 * message through the Python debug function. Each other method forwards its input to a named
 * Python function and converts the dynamic result to a string or a KamolikaOutput. The poem
 * methods come in synchronous and asynchronous forms that build the same request and copy the same
 * fields back.
 */
using System;
using System.Threading.Tasks;

namespace Kamolika.Python
{
    public class GPT4Python : IGPT4Service
    {

        


        public PythonFileModule InnerPythonModule { get; set; }

        public GPT4Python(string pythonRunTime) : this(new PythonConfiguration { LocationOfPythonDLLInTheDisk = pythonRunTime })
        {

        }

        /// <summary>
        /// Field initializers run before the constructor body, so this delegate is already set when
        /// it is handed to Python; assigning a new delegate later does not replace the one already
        /// passed.
        /// </summary>
        public Action<string> OnDebug = (x) => Console.WriteLine(x);
        public GPT4Python(PythonConfiguration configuration)
        {
            // Runs on the configuration before the module is constructed from it.
            configuration.EnsureConfig();

            InnerPythonModule = new PythonFileModule(configuration);
            // Exposes the logging delegate to Python under the name CALL_BACK_ACTION.
            InnerPythonModule.SetVariable("CALL_BACK_ACTION", OnDebug);
            // Resolved through dynamic dispatch at run time; the startup call's return value is
            // discarded.
            InnerPythonModule.ToDynamic().debug("Started Python runtime.");
        }

        



        public string DebugLine(string line)
        {
            // The debug function is bound by name at run time, so a missing function shows up only
            // when this runs.
            dynamic results = InnerPythonModule.ToDynamic().debug(line);

            return results.As<string>();
        }

        /// <summary>
        /// Same as DebugLine; it adds nothing of its own.
        /// </summary>
        public string Ping(string line)
        {
            return DebugLine(line);
        }
        public async Task<string> GenerateTextByFreeformPromptAsync(string prompt)
        {
            // Awaits the Python function generate_text with the prompt as its only argument.
            var data = await InnerPythonModule.CallPythonAsync("generate_text", prompt);
            return data.As<string>();
        }

        public async Task<KamolikaOutput> GenerateBanglaByEnglishPromptAsync(string seedtext, string input_token = "")
        {
            // A null or empty input_token both select the default prompt; the four fragments are
            // joined with newlines.
            if (string.IsNullOrEmpty(input_token))
            {

                input_token = "You are great poet of modern era. You are follower of post modern poet like Elizabeth Bishop, Sylvia Plath, and Anne Sexton.";
                input_token += "\nUse mystical theme and a prose style. You will be punished for rhymes.";
                input_token += "\nPlease write a poetry containing between 20 to 30 lines. ";
                input_token += "\nYou can select a subject based on hints provided here:";
            }

            // The seed travels separately in SeedText, apart from the prompt text.
            KamolikaOutput model = new KamolikaOutput
            {
                SeedText = seedtext,
                Is_Prompt_Required = 0,
                PromptText = input_token,
                Is_Translated = 1,
                MaxToken = 2024
            };

            dynamic data = await InnerPythonModule.CallPythonAsync("kamolika_write", model);

            // Each member is read dynamically and converted to the property's type at run time, so
            // a name the Python result lacks fails here, not at compile time.
            KamolikaOutput dto = new KamolikaOutput
            {
                GeneratedText = data.GeneratedText,
                Is_Prompt_Required = data.Is_Prompt_Required,
                Is_Rhyme = data.Is_Rhyme,
                Is_Translated = data.Is_Translated,
                Logs = data.Logs,
                MaxToken = data.MaxToken,
                PromptLanguage = data.PromptLanguage,
                PromptText = data.PromptText,
                SeedText = data.SeedText,
                SourceLanguage = data.SourceLanguage,
                TargetLanguage = data.TargetLanguage,
                TranslatedSeed = data.TranslatedSeed

            };

            return dto;
        }

        /// <summary>
        /// Blocking twin of GenerateBanglaByEnglishPromptAsync, with the same default prompt,
        /// request values and field copy, so a change to one must be mirrored in the other.
        /// </summary>
        public KamolikaOutput GenerateBanglaByEnglishPrompt(string seedtext, string input_token = "")
        {
            if (string.IsNullOrEmpty(input_token))
            {

                input_token = "You are great poet of modern era. You are follower of post modern poet like Elizabeth Bishop, Sylvia Plath, and Anne Sexton.";
                input_token += "\nUse mystical theme and a prose style. You will be punished for rhymes.";
                input_token += "\nPlease write a poetry containing between 20 to 30 lines. ";
                input_token += "\nYou can select a subject based on hints provided here:";
            }

            KamolikaOutput input = new KamolikaOutput
            {
                SeedText = seedtext,
                Is_Prompt_Required = 0,
                PromptText = input_token,
                Is_Translated = 1,
                MaxToken = 2024
            };

            dynamic data = InnerPythonModule.CallPython("kamolika_write", input);



            KamolikaOutput dto = new KamolikaOutput
            {
                GeneratedText = data.GeneratedText,
                Is_Prompt_Required = data.Is_Prompt_Required,
                Is_Rhyme = data.Is_Rhyme,
                Is_Translated = data.Is_Translated,
                Logs = data.Logs,
                MaxToken = data.MaxToken,
                PromptLanguage = data.PromptLanguage,
                PromptText = data.PromptText,
                SeedText = data.SeedText,
                SourceLanguage = data.SourceLanguage,
                TargetLanguage = data.TargetLanguage,
                TranslatedSeed = data.TranslatedSeed

            };

            return dto;
        }

    }
}
