/*
 * The body posted to record a checkout action under its status key.
 */
using Fennotra.Native.BusinessLayer.Models.Enums;

namespace Fennotra.Native.BusinessLayer.Models
{
    public class CheckoutActionStatusRequest
    {
        public CheckOutActionEnum Action { get; set; }

        public string ActionStatusKey { get; set; }
    }
}
