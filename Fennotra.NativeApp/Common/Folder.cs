namespace Fennotra.NativeApp.Common
{
    /// <summary>
    /// A folder the user picked.
    /// </summary>
    public class Folder
    {
        public string Path { get; set; }
    }
}
