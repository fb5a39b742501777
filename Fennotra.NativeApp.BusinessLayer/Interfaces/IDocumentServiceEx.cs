using Fennotra.Native.BusinessLayer.Interfaces;

namespace Fennotra.NativeApp.BusinessLayer.Interfaces
{
    /// <summary>
    /// The app's document service: downloads go to the full paths it is given.
    /// </summary>
    public interface IDocumentServiceEx : IDocumentService
    {
    }
}
