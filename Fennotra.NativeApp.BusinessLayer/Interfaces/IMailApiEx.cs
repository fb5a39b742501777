/*
 * Extends the inherited mail API contract with one asynchronous send taking subject and body,
 * returning an integer.
 */
namespace Fennotra.NativeApp.BusinessLayer.Interfaces
{
    using System.Threading.Tasks;
    using Fennotra.Native.BusinessLayer.Interfaces;
    public interface IMailApiEx : IMailApi
    {
        Task<int> SendMailDirectAsync(string strSubject, string strBody);
    }
}
