/*
 * Request body for the root URL lookup: an account code plus a token.
 */
namespace Fennotra.Native.BusinessLayer.Models
{
    public class RetrieveRootUrlRequest
    {
        public string AccountCode { get; set; }

        public string Token { get; set; }
    }
}
