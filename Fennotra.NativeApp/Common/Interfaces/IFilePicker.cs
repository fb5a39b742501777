using System.Threading.Tasks;

namespace Fennotra.NativeApp.Common.Interfaces
{
    public interface IFilePicker
    {
        /// <summary>
        /// Lets the user choose a folder; null when the user cancels.
        /// </summary>
        Task<Folder> PickFolder();
    }
}
