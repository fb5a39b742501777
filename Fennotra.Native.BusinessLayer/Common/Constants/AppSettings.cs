using System;

namespace Fennotra.Native.Common.Constants
{
    /// <summary>
    /// Server paths, joined to the server's address, and the settings read from the environment.
    /// </summary>
    public static class AppSettings
    {
        public const string UpdatePrintDocumentsStatus = "hub/UpdatePrintDocumentsStatus";
        public const string UpdateExportDocumentsStatus = "hub/UpdateExportDocumentsStatus";
        public const string SendSelectedDirectory = "hub/SendSelectedDirectory";

        public const string CheckoutDocument = "DMS/Document/Checkout";
        public const string SetCheckoutActionStatus = "DMS/Document/CheckoutActionStatus";
        public const string GetDocumentFile = "DMS/Document/File/";
        public const string GetCompressedDocument = "DMS/Document/Compressed/";

        public static string FennotraWebServerUrl => Environment.GetEnvironmentVariable("FENNOTRA_WEB_SERVER_URL") ?? "https://apps.example/";

        /// <summary>
        /// The server the app's document service talks to; the web server when unset.
        /// </summary>
        public static string FennotraServerUrl => Environment.GetEnvironmentVariable("FENNOTRA_SERVER_URL") ?? FennotraWebServerUrl;
    }
}
