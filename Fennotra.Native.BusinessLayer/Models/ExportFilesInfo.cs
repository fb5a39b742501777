namespace Fennotra.Native.BusinessLayer.Models
{
    /// <summary>
    /// Where exported files are saved, and the name of the remote zip.
    /// </summary>
    public class ExportFilesInfo : PrintFilesInfo
    {
    }
}
