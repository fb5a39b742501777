namespace Fennotra.NativeApp.BusinessLayer.Interfaces
{
    using System.Threading.Tasks;
    public interface IMailApiEx
    {
        /// <summary>
        /// Sends an email directly with the given subject and body, returning a numeric result.
        /// </summary>
        Task<int> SendMailDirectAsync(string strSubject, string strBody);
    }
}
