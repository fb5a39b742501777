using System.Threading.Tasks;

namespace Fennotra.NativeApp.Common.Interfaces
{
    public interface IDialogService
    {
        /// <summary>
        /// Shows the message and completes when the user closes it.
        /// </summary>
        Task ShowMessageBox(string message);
    }
}
