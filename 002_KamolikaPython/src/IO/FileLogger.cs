/*
 * A minimal file logging provider: the extension adds a provider to a logger factory, the provider
 * hands out loggers, and each logger appends formatted lines to a daily text file in one folder.
 * That folder must already exist, since appending creates the file but not its directory.
 */
using Python.Runtime;
using System;
using System.IO;
using Microsoft.Extensions.Logging;

namespace Kamolika.Python.IO
{
    public class FileLoggerProvider : ILoggerProvider
    {
        string path;

        public FileLoggerProvider(string path)
        {
            this.path = path;
        }
        public ILogger CreateLogger(string categoryName)
        {
            // The category name is ignored, so all categories write to the same file.
            return new FileLogger(path);
        }

        public void Dispose()
        {
        }
    }

    public static class FileLoggerExtensions
    {
        public static ILoggerFactory AddFile(this ILoggerFactory factory,
                                             string filePath)
        {
            factory.AddProvider(new FileLoggerProvider(filePath));
            return factory;
        }

    }

    public class FileLogger : ILogger
    {
        private string filePath;

        public FileLogger(string path)
        {
            this.filePath = path;
        }
        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // Every level is enabled, so nothing is filtered here.
            return true;
        }
        static object _lock = new object();

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, System.Exception exception, Func<TState, System.Exception, string> formatter)
        {
            // The lock is static, so appends from all FileLogger instances are serialized.
            lock(_lock)
            {
                if (formatter != null)
                {
                    // The file name is the local date in yyyy-MM-dd form followed by _log.txt, so
                    // a new file starts each day.
                    var path = Path.Combine(filePath, $"{DateTime.Now.ToString("yyyy-MM-dd")}_log.txt");
                    var line = Environment.NewLine;
                    var error = "";
                    if (exception != null) error = line + exception?.GetType()?.ToString() + ": " + exception?.Message + line +exception?.StackTrace+ line ;
                    File.AppendAllText(path,
                        $"{logLevel.ToString()}: {DateTime.Now.ToString()} { formatter(state, exception)}" + line+error);
                }

            }
        }
    }

}
