/*
 * Checks the Kamolika library helpers: command-line parsing into settings, the ordered key map,
 * the SQLite prompt store and the daily log file. The prompt test opens a fresh context for each
 * step, so every save reaches the database instead of staying in one change tracker, and a unique
 * name keeps separate runs from colliding.
 */
using Kamolika.Python.Configuration;
using Kamolika.Python.Data;
using Kamolika.Python.IO;
using Microsoft.EntityFrameworkCore;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Lipika.Tests
{
    public class KamolikaLibraryTests
    {
        [Fact]
        public void CommandLinePairsAndBareWords()
        {
            var command = new CommandConfiguration();
            // ParseCommandLine returns the same object for chaining; spaces around the equals sign
            // are trimmed, and a token with more than one equals sign is kept whole as a bare
            // word.
            Assert.Same(command, command.ParseCommandLine(new[] { "clone", "source = Northwind", "config=a.json", "a=b=c" }));
            Assert.Equal("Northwind", command.Commands.GetString("source"));
            Assert.Equal("a.json", command.GetSettingAppFile());
            // Every bare word goes to "verb", so the last one stays.
            Assert.Equal("a=b=c", command.Commands.GetString("verb"));

            // An empty argument list returns null and leaves the earlier settings in place; with
            // no config pair the settings file is appsettings.json.
            Assert.Null(command.ParseCommandLine(new string[0]));
            Assert.Equal("Northwind", command.Commands.GetString("source"));
            Assert.Equal("appsettings.json", new CommandConfiguration().GetSettingAppFile());
        }

        [Fact]
        public void KeyMapListAddsOrUpdatesInPlace()
        {
            // Adding an existing key replaces its value but keeps its first position, so a stays
            // before b and reads 3.
            var list = new KeyMapList().Add("a", 1).Add("b", 2).Add("a", 3);
            Assert.Equal(new[] { "a", "b" }, list.Keys);
            Assert.Equal(3, list.GetValue("a"));
            // A missing key reads as an empty string rather than throwing.
            Assert.Equal("", list.GetString("missing"));
            Assert.Equal(1, list.Remove("a").Count);
        }

        [Fact]
        public void PromptStoreAddsUpdatesRemovesAndRefusesADuplicateName()
        {
            string name = "prompt-" + Guid.NewGuid();
            var prompt = new PromptText { Name = name, Text = "একটি কবিতা লেখো", User = "test" };
            using (var db = new SQLiteDbContext())
            {
                db.Prompts.Add(prompt);
                db.SaveChanges();
            }
            prompt.Text = "দুটি কবিতা লেখো";
            using (var db = new SQLiteDbContext())
            {
                db.Prompts.Update(prompt);
                db.SaveChanges();
            }
            using (var db = new SQLiteDbContext())
            {
                Assert.Equal("দুটি কবিতা লেখো", db.Prompts.Single(x => x.Name == name).Text);
                db.Prompts.Add(new PromptText { Name = name, Text = "again" });
                // A second prompt with an existing name fails when saved, so names are unique in
                // the store.
                Assert.Throws<DbUpdateException>(() => db.SaveChanges());
            }
            using (var db = new SQLiteDbContext())
            {
                db.Prompts.Remove(prompt);
                db.SaveChanges();
                Assert.False(db.Prompts.Any(x => x.Name == name));
            }
        }

        [Fact]
        public void WinAppWritesLinesToTheDailyLog()
        {
            string line = "log line " + Guid.NewGuid();
            WinApp.Console.WriteLine(line, MessageEventType.Information);
            // The log file is picked by the local date in year-month-day form, one file per day
            // under LogPath.
            string file = Path.Combine(WinApp.Console.LogPath, $"{DateTime.Now:yyyy-MM-dd}_log.txt");
            Assert.Contains(line, File.ReadAllText(file));
        }
    }
}
