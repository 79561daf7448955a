/*
 * A console helper whose WriteLine overloads do not print. They raise OnWriteLine, and the handler
 * attached in the constructor sends the text to a file logger. Write prints to the console and
 * raises OnWrite, which has no handler attached here. Building any instance, including the static
 * Console one, creates logs\<type name> under the current directory, sets LogPath to that folder
 * and replaces the static Log shared by every instance. AppendFile and ReadFile resolve relative
 * names against LogPath.
 */
using Kamolika.Python.Configuration;
using System;
using System.IO;
using Microsoft.Extensions.Logging;

namespace Kamolika.Python.IO
{
    public class WinApp
    {
        public static ILogger Log { get; set; }

        public static WinApp Console = new WinApp();

        public ConsoleColor SystemColor = System.Console.ForegroundColor;

        public string LogPath { get; internal set; }

        public WinApp()
        {
            // Each new instance overwrites the static Log, so the last one constructed decides
            // where every instance's handler writes.
            Log = CreateLogger(GetType().Name);
            SystemColor = System.Console.ForegroundColor;
            OnWriteLine += WinApp_OnWriteLine;
        }

        private void WinApp_OnWriteLine(object sender, AppMessage line)
        {
            Log.LogInformation(line.Message);
        }

        #region AppMessaging

        public ILogger CreateLogger(string name, string logPath = null)
        {
            if (string.IsNullOrEmpty(logPath))
            {
                logPath = Environment.CurrentDirectory;
            }

            using (var loggerFactory = LoggerFactory.Create(builder => {
            }))
            {
                var logFolder = Path.Combine(logPath, "logs");
                if (!Directory.Exists(logFolder))
                {
                    Directory.CreateDirectory(logFolder);
                }

                // Each logger gets its own subfolder by name; the instance constructor gives
                // logs\WinApp.
                logFolder = Path.Combine(logFolder, name);
                if (!Directory.Exists(logFolder))
                {
                    Directory.CreateDirectory(logFolder);
                }

                LogPath = logFolder;

                loggerFactory.AddFile(logFolder);
                var logger = loggerFactory.CreateLogger(name);
                logger.LogInformation("Hello World! Logging is {Description}.", "Started logging....");
                return logger;
            }
        }

        #endregion

        #region Events Declaration

        public event WhenWriteLine OnWriteLine;

        public event WhenWrite OnWrite;

        public delegate void WhenWrite(object sender, AppMessage line);

        public delegate void WhenWriteLine(object sender, AppMessage line);

        #endregion

        public ConsoleColor ConsoleColor { get; set; }

        #region WinApp Methods

        public void ResetColor()
        {
            // Restores the color captured at construction; the ConsoleColor property is separate
            // and is just set to Blue.
            System.Console.ForegroundColor = SystemColor;
            ConsoleColor = ConsoleColor.Blue;
        }

        public void WriteLine(string line, MessageEventType eventType = MessageEventType.Display)
        {
            // The given event type replaces the EventName that the message constructor set by
            // default.
            if (OnWriteLine != null) OnWriteLine(this, new AppMessage(line) { EventName = eventType.ToString() });
        }

        public void WriteLine(object unknown)
        {
            string line = string.Empty;
            // A null argument is raised as an empty message.
            if (null != unknown) line = unknown.ToString();
            if (OnWriteLine != null) OnWriteLine(this, new AppMessage(line));
        }

        public void WriteLine(AppMessage message)
        {
            if (OnWriteLine != null) OnWriteLine(message.Sender, message);
        }
        
        public void Write(object line)
        {
            System.Console.Write(string.Format("{0}", line));
            if (OnWrite != null) OnWrite(this, new AppMessage(string.Format("{0}", line)));
        }
        #endregion

        #region Helper Methods
        public string AppendFile(string onlyfileName, string alltext)
        {
            // A rooted name is used as given, while a bare name such as notes.txt goes into the
            // LogPath folder.
            string path = Path.IsPathRooted(onlyfileName) ? onlyfileName : Path.Combine(LogPath, onlyfileName);
            System.IO.File.AppendAllText(path, alltext);
            return path;
        }

        public string ReadFile(string onlyfileName)
        {
            string path = Path.IsPathRooted(onlyfileName) ? onlyfileName : Path.Combine(LogPath, onlyfileName);
            string readText = System.IO.File.ReadAllText(path);
            return readText;
        }
        #endregion
    }
}
