/*
 * Declares two print calls that return strings: one opens print settings and one prints a single
 * file with given settings.
 */
namespace Fennotra.Native.BusinessLayer.Interfaces
{
    public interface IPrintApi
    {
        string OpenPrintSettings();

        string PrintFile(string filePath, string printSettings);
    }
}
