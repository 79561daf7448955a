/*
 * Runs the Kamolika Python bridge once on the given text and prints the result of each generation
 * call to the console. The Python library path and home come from the arguments or, when missing,
 * from python3 run as a child process; kamolika.py is looked for next to the executable.
 */
using Kamolika.Python;
using System;
using System.Diagnostics;
using System.IO;

// Usage: KamolikaExample "text" [python library file] [PYTHONHOME]
// Without the last two, they are asked from python3 on the PATH.
string text = args.Length > 0 ? args[0] : "আকাশ নীল মেঘ ভাসে";
string library = args.Length > 1 ? args[1] : AskPython("import sysconfig,os;print(os.path.join(sysconfig.get_config_var('LIBDIR'),sysconfig.get_config_var('LDLIBRARY')))");
string home = args.Length > 2 ? args[2] : AskPython("import sys;print(sys.base_prefix)");

var gpt = new GPT4Python(new PythonConfiguration
{
    LocationOfPythonDLLInTheDisk = library,
    EnvironmentPath = home,
    RootPythonFile = Path.Combine(AppContext.BaseDirectory, "kamolika.py")
});

Console.WriteLine("DebugLine: " + gpt.DebugLine(text));
Console.WriteLine("GenerateTextByFreeformPromptAsync:\n" + await gpt.GenerateTextByFreeformPromptAsync(text));
Print("GenerateBanglaByEnglishPrompt", gpt.GenerateBanglaByEnglishPrompt(text));
Print("GenerateBanglaByEnglishPromptAsync", await gpt.GenerateBanglaByEnglishPromptAsync(text));

static void Print(string name, KamolikaOutput output)
{
    // Logs are joined with semicolons, so an empty log list prints nothing after its label.
    Console.WriteLine($"{name}:\n{output.GeneratedText}\nTranslatedSeed: {output.TranslatedSeed}\nLogs: {string.Join("; ", output.Logs)}");
}

static string AskPython(string code)
{
    var info = new ProcessStartInfo("python3") { RedirectStandardOutput = true };
    info.ArgumentList.Add("-c");
    info.ArgumentList.Add(code);
    using var process = Process.Start(info);
    // ReadToEnd waits until the child closes its output, and Trim drops the newline that print
    // adds.
    return process.StandardOutput.ReadToEnd().Trim();
}
