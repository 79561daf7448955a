/*
 * Runs GPT4Python against kamolika.py with this machine's python3 and checks that calls round-trip
 * between C# and Python. xUnit builds one PythonRuntime for the class and passes it to each test's
 * constructor, so every test shares the same module and interpreter. Values set with SetVariable
 * stay visible to later calls in that module, and the script can call back into C# through a
 * delegate stored as a module variable.
 */
using Kamolika.Python;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Lipika.Tests
{
    /// <summary>
    /// One interpreter serves the process, so the Python tests share one GPT4Python on the
    /// stand-in script, started with this machine's python3.
    /// </summary>
    public class PythonRuntime
    {
        /// <summary>
        /// Evaluated once when xUnit builds the fixture; if python3 is not on the PATH,
        /// Process.Start throws and every test in the class fails.
        /// </summary>
        public GPT4Python GPT { get; } = new GPT4Python(new PythonConfiguration
        {
            LocationOfPythonDLLInTheDisk = AskPython("import sysconfig,os;print(os.path.join(sysconfig.get_config_var('LIBDIR'),sysconfig.get_config_var('LDLIBRARY')))"),
            EnvironmentPath = AskPython("import sys;print(sys.base_prefix)"),
            RootPythonFile = Path.Combine(AppContext.BaseDirectory, "kamolika.py")
        });

        static string AskPython(string code)
        {
            var info = new ProcessStartInfo("python3") { RedirectStandardOutput = true };
            info.ArgumentList.Add("-c");
            info.ArgumentList.Add(code);
            using var process = Process.Start(info);
            // Trim removes the newline that print adds, so the path can be used as it is.
            return process.StandardOutput.ReadToEnd().Trim();
        }
    }

    public class KamolikaPythonTests : IClassFixture<PythonRuntime>
    {
        private readonly GPT4Python gpt;

        public KamolikaPythonTests(PythonRuntime runtime)
        {
            this.gpt = runtime.GPT;
        }

        [Fact]
        public void DebugLineAndPingRoundTripThroughTheRuntime()
        {
            Assert.Equal("আকাশ নীল", gpt.DebugLine("আকাশ নীল"));
            Assert.Equal("ping 7", gpt.Ping("ping 7"));
        }

        [Fact]
        public async Task FreeformPromptIsAnsweredFromThePrompt()
        {
            string text = await gpt.GenerateTextByFreeformPromptAsync("মেঘ বৃষ্টি নদী");
            // Lines are joined with \n, not Environment.NewLine; each line rotates the three seed
            // words one place to the left.
            Assert.Equal("মেঘ বৃষ্টি নদী\nবৃষ্টি নদী মেঘ\nনদী মেঘ বৃষ্টি", text);
        }

        [Fact]
        public async Task BanglaByEnglishPromptSyncAndAsyncReadEveryField()
        {
            KamolikaOutput sync = gpt.GenerateBanglaByEnglishPrompt("চাঁদ তারা");
            // The async call passes its own prompt text, which replaces the default prompt
            // starting with "You are great poet", and the result reports Is_Rhyme as 1.
            KamolikaOutput async = await gpt.GenerateBanglaByEnglishPromptAsync("চাঁদ তারা", "write about night");

            Assert.Equal("চাঁদ তারা\nতারা চাঁদ", sync.GeneratedText);
            Assert.Equal("তারা চাঁদ", sync.TranslatedSeed);
            // The flags come back as integers, 0 or 1, rather than booleans.
            Assert.Equal(0, sync.Is_Rhyme);
            Assert.Equal(1, sync.Is_Translated);
            Assert.Equal(2024, sync.MaxToken);
            Assert.StartsWith("You are great poet", sync.PromptText);
            // Logs are compared as objects, so each entry must be a string equal to the one
            // listed, in the same order.
            Assert.Equal(new object[] { "prompt words: 55", "seed words: 2" }, sync.Logs);
            Assert.Equal("write about night", async.PromptText);
            Assert.Equal(1, async.Is_Rhyme);
            Assert.Equal("bn", async.SourceLanguage);
            Assert.Equal(sync.GeneratedText, async.GeneratedText);
        }

        [Fact]
        public void ModuleVariablesAndDynamicCalls()
        {
            var seen = new List<string>();
            PythonFileModule module = gpt.InnerPythonModule;
            module.SetVariable("LIPIKA_TEST_VALUE", "বর্ষা");
            Assert.Equal("বর্ষা", module.GetVariable("LIPIKA_TEST_VALUE").ToString());

            // The script's debug function reports through CALL_BACK_ACTION, so the delegate is set
            // before the dynamic call and seen records the argument passed back.
            module.SetVariable("CALL_BACK_ACTION", new Action<string>(seen.Add));
            dynamic result = module.ToDynamic().debug("শরৎ");
            // The dynamic result is a Python object; As<string> converts it before comparing.
            Assert.Equal("শরৎ", (string)result.As<string>());
            Assert.Equal(new[] { "শরৎ" }, seen);
        }

        [Fact]
        public async Task PythonCodeRunsInItsOwnScope()
        {
            // x is bound to 14 in a new scope, the code runs, and y is read back: 14 times 3 gives
            // 42, returned as an object whose text is compared.
            object value = await gpt.InnerPythonModule.RunPythonCodeAndReturnAsync("y = x * 3", 14, "x", "y");
            Assert.Equal("42", value.ToString());
        }
    }
}
