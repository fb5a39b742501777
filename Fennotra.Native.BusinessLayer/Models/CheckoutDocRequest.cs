/*
 * The body posted to ask whether a user may check a document out.
 */
namespace Fennotra.Native.BusinessLayer.Models
{
    public class CheckoutDocRequest
    {
        public long DocumentId { get; set; }

        public long UserId { get; set; }
    }
}
