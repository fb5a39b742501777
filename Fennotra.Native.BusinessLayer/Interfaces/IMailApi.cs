namespace Fennotra.Native.BusinessLayer.Interfaces
{
    /// <summary>
    /// Builds a mail from recipients and attachment paths, then sends it directly or through the
    /// platform's composer.
    /// </summary>
    public interface IMailApi
    {
        void AddAttachment(string filePath);

        void AddRecipientTo(string email);

        int SendMailDirect(string strSubject, string strBody);

        int SendMailPopup(string strSubject, string strBody);
    }
}
