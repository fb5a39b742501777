/*
 * Leaves both print calls abstract, so each concrete subclass must supply settings handling and
 * file printing.
 */
using Fennotra.Native.BusinessLayer.Interfaces;

namespace Fennotra.Native.BusinessLayer.Services
{
    public abstract class PrintApi : IPrintApi
    {
        public abstract string OpenPrintSettings();
        public abstract string PrintFile(string filePath, string printSettings);
    }
}
