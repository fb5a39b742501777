/*
 * Text shown to the user before replacing a checked-out document.
 */
namespace Fennotra.Native.Common.Models
{
    public static class Constants
    {
        public const string CheckoutPromptMessage = "This document is already in the checkout folder. Do you want to replace it?";
    }
}
