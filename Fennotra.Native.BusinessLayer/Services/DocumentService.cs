/*
 * Wraps the server's document endpoints, whose paths are the relative constants in AppSettings.
 * Checkout and its status are JSON posts through IJDHttpClient. Downloads are GETs:
 * GetDocumentFileStream hands the open body stream to its caller and throws on refusal.
 * GetCompressedDocument copies the body into a file and reports length, progress, success or error
 * through callbacks instead of throwing.
 */
using Fennotra.Native.BusinessLayer.Interfaces;
using Fennotra.Native.BusinessLayer.Models;
using Fennotra.Native.Common.Constants;
using Fennotra.Native.Common.Interfaces;
using System;
using System.Threading.Tasks;

namespace Fennotra.Native.BusinessLayer.Services
{
    /// <summary>
    /// Checks documents out on the server and downloads them.
    /// </summary>
    public class DocumentService : IDocumentService
    {
        private readonly IJDHttpClient _jdHttpClient;
        private readonly IHostingService _hostingService;
        private readonly ILoggerUtility _loggerUtility;
        private readonly IFileOperationUtility _fileOperationUtility;

        public DocumentService(IJDHttpClient jdHttpClient, IHostingService hostingService, ILoggerUtility loggerUtility, IFileOperationUtility fileOperationUtility)
        {
            _jdHttpClient = jdHttpClient;
            _hostingService = hostingService;
            _loggerUtility = loggerUtility;
            _fileOperationUtility = fileOperationUtility;
        }

        /// <summary>
        /// True when the server lets this user check the document out.
        /// </summary>
        public async Task<bool> CheckoutDocument(CheckoutDocRequest checkoutDocRequest)
        {
            // JDPost gives the body as a string and has already thrown on a non-success status.
            // bool.Parse accepts only true or false in any letter case, so a body such as
            // "\"true\"" throws FormatException.
            return bool.Parse((string)await _jdHttpClient.JDPost(AppSettings.CheckoutDocument, checkoutDocRequest));
        }

        public async Task SetCheckoutActionStatus(CheckoutActionStatusRequest checkoutActionStatusRequest)
        {
            // The body returned is not used; only a failure status matters, because JDPost throws
            // on it.
            await _jdHttpClient.JDPost(AppSettings.SetCheckoutActionStatus, checkoutActionStatusRequest);
        }

        public async Task<DocumentFile> GetDocumentFileStream(long documentId)
        {
            // The id is appended as is; for example, 42 gives DMS/Document/File/42.
            var response = await _jdHttpClient.GetAsync(AppSettings.GetDocumentFile + documentId);
            if (!response.IsSuccessStatusCode)
                throw new Exception(await ErrorMessage(response));
            // The stream is returned open, and the caller owns it. ContentLength is 0 when the
            // server sends no length.
            return new DocumentFile
            {
                Data = await response.Content.ReadAsStreamAsync(),
                ContentLength = response.Content.Headers.ContentLength ?? 0
            };
        }

        /// <summary>
        /// Downloads the named zip to a new temporary file and awaits onSuccess with its path. A
        /// refusal from the server or any exception is logged and goes to onError instead.
        /// </summary>
        public async Task GetCompressedDocument(string fileName, Action<long> onTotalLength, Action<long> onProgress, Func<string, Task> onSuccess, Func<string, Task> onError)
        {
            string error;
            try
            {
                // The name is escaped, so "a b.zip" becomes a%20b.zip, and a slash is sent as %2F
                // rather than as a path step.
                var response = await _jdHttpClient.GetAsync(AppSettings.GetCompressedDocument + Uri.EscapeDataString(fileName));
                if (response.IsSuccessStatusCode)
                {
                    // The total is reported before the copy starts; 0 means the length is unknown.
                    onTotalLength(response.Content.Headers.ContentLength ?? 0);
                    // This base GetFilePath keeps only the file name, so the zip lands in the
                    // installation folder and the temp folder is dropped.
                    var tempFile = GetFilePath(_hostingService.PathCombine(_hostingService.GetTempPath(), _hostingService.GUID() + ".zip"));
                    // ReadWriteStreamAsync closes both the response stream and the new file, so
                    // onSuccess gets a complete, closed file.
                    await _fileOperationUtility.ReadWriteStreamAsync(await response.Content.ReadAsStreamAsync(), _hostingService.CreateFile(tempFile), onProgress);
                    // An exception thrown by onSuccess lands in the catch, so onError runs as
                    // well.
                    await onSuccess(tempFile);
                    return;
                }
                error = await ErrorMessage(response);
                _loggerUtility.Log(error);
            }
            catch (Exception exception)
            {
                _loggerUtility.Error(exception);
                error = exception.Message;
            }
            // This is reached only on failure; an exception thrown by onError itself goes up to
            // the caller.
            await onError(error);
        }

        /// <summary>
        /// The file's place under the installation folder.
        /// </summary>
        protected virtual string GetFilePath(string filePath)
        {
            // For example, /tmp/x.zip becomes the installation folder joined with x.zip.
            return _hostingService.PathCombine(_hostingService.GetInstallationFolder(), System.IO.Path.GetFileName(filePath));
        }

        private static async Task<string> ErrorMessage(System.Net.Http.HttpResponseMessage response)
        {
            // For example, "404 Not Found: " followed by the body text the server sent.
            return $"{(int)response.StatusCode} {response.ReasonPhrase}: {await response.Content.ReadAsStringAsync()}";
        }
    }
}
