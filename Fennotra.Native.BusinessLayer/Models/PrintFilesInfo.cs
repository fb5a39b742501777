/*
 * Pairs a selected local directory path with a remote zipped file name.
 */
namespace Fennotra.Native.BusinessLayer.Models
{
    public class PrintFilesInfo
    {
        public string SelectedDirectoryPath { get; set; }

        public string RemoteZippedFileName { get; set; }
    }
}
