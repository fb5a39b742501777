/*
 * Logs a message or an exception; LoggerUtility writes both to the console.
 */
using System;

namespace Fennotra.Native.Common.Interfaces
{
    public interface ILoggerUtility
    {
        void Log(string message);
        void Error(Exception exception);
    }
}
