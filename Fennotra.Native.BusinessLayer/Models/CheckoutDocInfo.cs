namespace Fennotra.Native.BusinessLayer.Models
{
    /// <summary>
    /// The document to check out and view, and the key its checkout status is recorded under.
    /// </summary>
    public class CheckoutDocInfo
    {
        public long DocumentId { get; set; }

        public string DocumentName { get; set; }

        public long UserId { get; set; }

        public string ActionStatusKey { get; set; }
    }
}
