/*
 * Reply to the root URL lookup. On failure, AuthenticationService builds one itself and sets only
 * IsValid, JD and Message.
 */
namespace Fennotra.Native.BusinessLayer.Models
{
    public class RetrieveRootUrlResponse
    {
        public bool IsValid { get; set; }

        public string Message { get; set; }

        public int EBI { get; set; }

        public int FT { get; set; }

        public int JD { get; set; }

        public int FP { get; set; }

        public bool eMobile { get; set; }
        public string eMobileURL { get; set; }
    }
}
