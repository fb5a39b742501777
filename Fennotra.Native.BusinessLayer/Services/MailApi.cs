/*
 * Keeps the recipients and attachment paths for a mail and leaves sending to platform subclasses,
 * whose two abstract methods return an int.
 */
using Fennotra.Native.BusinessLayer.Interfaces;
using System.Collections.Generic;

namespace Fennotra.Native.BusinessLayer.Services
{
    /// <summary>
    /// Base for platform mail implementations: keeps the recipients and attachment paths.
    /// </summary>
    public abstract class MailApi : IMailApi
    {
        /// <summary>
        /// The lists are created with the instance and nothing here clears them, so one instance
        /// gathers every address and path added across sends, duplicates included.
        /// </summary>
        public List<string> Recipients { get; } = new List<string>();
        public List<string> Recipients_cc { get; } = new List<string>();
        public List<string> Recipients_bcc { get; } = new List<string>();
        public List<string> Attachments { get; } = new List<string>();

        public void AddAttachment(string filePath)
        {
            Attachments.Add(filePath);
        }

        public void AddRecipientTo(string email)
        {
            Recipients.Add(email);
        }

        public abstract int SendMailDirect(string strSubject, string strBody);
        public abstract int SendMailPopup(string strSubject, string strBody);
    }
}
