/*
 * Turns command-line arguments into a KeyMapList of settings and answers lookups against it.
 * ParseCommandLine must run first: it fills Commands, which GetKeyByValue and GetSettingAppFile
 * then read. Arguments of the form key=value become trimmed pairs, and any other argument is
 * stored under "verb".
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Kamolika.Python.Configuration
{
    using static Kamolika.Python.IO.WinApp;

    public class CommandConfiguration
    {
        public KeyMapList Commands { get; set; } = new KeyMapList();

        public CommandConfiguration()
        {
        }

        public CommandConfiguration ParseCommandLine(string[] args)
        {

            // Joined only so the error message can show the whole input.
            string argstring = string.Join("|", args);
            // With no arguments it prints usage and returns null, so callers must check for null.
            if (args.Length < 1)
            {

                DisplayCommandUsage();
                return null;
            }
            else
            {
                KeyMapList maps = new KeyMapList();
                try
                {
                    foreach (var cmd in args)
                    {
                        // "source=Northwind" splits into key "source" and value "Northwind".
                        // "a=b=c" yields three parts, so it is stored whole as a verb.
                        var keyvals = cmd.Split('=');
                        if (keyvals.Length == 2)
                        {
                            maps.Add(keyvals[0].Trim(), keyvals[1].Trim());
                        }
                        else
                        {
                            // Add updates an existing key, so with several bare words only the
                            // last one is kept as "verb". A repeated key likewise keeps its last
                            // value.
                            maps.Add("verb", cmd);
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("The commands are not passed in a propper format: " + argstring, IO.MessageEventType.Display);
                    Debug.WriteLine(e);
                    return null;
                }
                // Commands is replaced only on success, so a failed parse leaves the earlier
                // settings in place.
                Commands = maps;
                return this;
            }
        }
        public string GetKeyByValue(string value)
        {

            if (string.IsNullOrEmpty(value)) return "";

            // The input is lower-cased before lookup, but stored keys keep their typed case.
            // "Config=x" is not found by "config", and a missing key returns "".
            var setting = value.Trim().ToLower();
            return Commands.GetString(setting);

        }

        public virtual void DisplayCommandUsage()
        {
            Console.WriteLine("Propper arguments are not set!", IO.MessageEventType.Display);
            Console.WriteLine("Good Example 1: DbSync compare source=Northwind target=Northwind config=appsettings.sql2postgres.json", IO.MessageEventType.Display);
            Console.WriteLine("Good Example 2: DbSync clone source=Northwind target=Northwind config=appsettings.sql2postgres.json", IO.MessageEventType.Display);
            Console.WriteLine("Where Northwind is source database name and Northwind2 is target database name!", IO.MessageEventType.Display);
            Console.WriteLine("The default config settings is appsettings.json, this can also be set to use different config file.", IO.MessageEventType.Display);

        }
        public string GetSettingAppFile()
        {
            string SettingAppFileName = string.Empty;

            // With no config argument it falls back to appsettings.json.
            if (Commands.ContainsKey("config"))
            {
                SettingAppFileName = Commands.GetString("config");
            }
            else
            {
                SettingAppFileName = "appsettings.json";
            }
            return SettingAppFileName;
        }
    }
}
