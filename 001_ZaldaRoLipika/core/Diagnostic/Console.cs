using System;

namespace XZen.Core.Diagnostic
{
    /// <summary>
    /// Writes the program's messages and errors to the process's console.
    /// </summary>
    public static class Console
    {
        public static void WriteLine(string line)
        {
            System.Console.WriteLine(line);
        }

        /// <summary>
        /// With details, the type and stack trace are written as well as the message.
        /// </summary>
        public static void WriteError(Exception ex, bool details)
        {
            System.Console.Error.WriteLine(details ? ex.ToString() : ex.Message);
        }
    }
}
