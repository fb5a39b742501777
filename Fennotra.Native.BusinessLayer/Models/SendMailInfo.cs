using System.Collections.Generic;

namespace Fennotra.Native.BusinessLayer.Models
{
    /// <summary>
    /// A mail to compose: the remote zip of its attachments, sent zipped when Compressed.
    /// </summary>
    public class SendMailInfo
    {
        public string Attachment { get; set; }

        public bool Compressed { get; set; }

        public List<string> EmailRecipients { get; set; }

        public string EmailSubject { get; set; }

        public string EmailBody { get; set; }
    }
}
