/*
 * Writes logs and errors to the console, each with a prefix.
 */
using Fennotra.Native.Common.Interfaces;
using System;

namespace Fennotra.Native.Common.Services
{
    public class LoggerUtility : ILoggerUtility
    {
        public void Log(string message)
        {
            Console.WriteLine("Log: " + message);
        }

        public void Error(Exception exception)
        {
            // Concatenation uses the exception's ToString, which includes its type, message and
            // stack trace.
            Console.WriteLine("Error: " + exception);
        }
    }
}
