// Stand-in for Xamarin.Essentials' Email (the served package only throws off a device): the
// composer shows the composed message on the phone.
using StandIn;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Derives straight from Exception in this stub, whereas Xamarin.Essentials derives it from
    /// NotSupportedException, so a catch for NotSupportedException misses it here.
    /// </summary>
    public class FeatureNotSupportedException : Exception { }

    public class EmailAttachment(string fullPath, string contentType)
    {
        public string FullPath => fullPath;
        public string ContentType => contentType;
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
        public List<string> Cc { get; set; }
        public List<string> Bcc { get; set; }
        public List<EmailAttachment> Attachments { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            var mail = $"[mail composer]\nSubject: {message.Subject}\nBody: {message.Body}\nTo: {string.Join(", ", message.To)}\nCc: {string.Join(", ", message.Cc)}\nBcc: {string.Join(", ", message.Bcc)}";
            foreach (var attachment in message.Attachments)
                mail += $"\nAttachment: {attachment.FullPath} ({attachment.ContentType})";
            Phone.Display.WriteLine(mail);
            return Task.CompletedTask;
        }
    }
}
