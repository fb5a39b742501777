/*
 * Sends status updates and a chosen directory path to hub URLs taken from AppSettings, through one
 * shared IJDHttpClient. Every public method goes through TimeoutAfter. It races the post against a
 * delay and turns the reply into a HubResponse. A timeout comes back as an error response, while
 * an exception from the post itself still reaches the caller.
 */
using Fennotra.Native.BusinessLayer.Interfaces;
using Fennotra.Native.BusinessLayer.Models;
using Fennotra.Native.Common.Constants;
using Fennotra.Native.Common.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Fennotra.Native.BusinessLayer.Services
{
    public class HubService : IHubService
    {
        private readonly IJDHttpClient _jdHttpClient;
        private readonly ISerializationUtilities _serializationUtilities;

        /// <summary>
        /// Time limit for each hub post, in milliseconds: 60000 ms is 60 seconds.
        /// </summary>
        private readonly int TIMEOUT_MS = 60000;

        public HubService(
            IJDHttpClient jdHttpClient,
            ISerializationUtilities serializationUtilities
        )
        {
            _jdHttpClient = jdHttpClient;
            _serializationUtilities = serializationUtilities;
        }

        public async Task<HubResponse> UpdatePrintDocumentsStatus(PrintDocumentsStatus printDocumentsStatus)
        {
            return await TimeoutAfter(AppSettings.UpdatePrintDocumentsStatus, printDocumentsStatus);
        }

        public async Task<HubResponse> UpdateExportDocumentsStatus(ExportDocumentStatus exportDocumentsStatus)
        {
            return await TimeoutAfter(AppSettings.UpdateExportDocumentsStatus, exportDocumentsStatus);
        }

        public async Task<HubResponse> SendSelectedDirectory(string filepath)
        {
            return await TimeoutAfter(AppSettings.SendSelectedDirectory, filepath);
        }

        /// <summary>
        /// Task.WhenAny returns whichever task finishes first. If the post wins, the delay is
        /// cancelled so its timer does not keep running. Awaiting the finished post then gives its
        /// result or rethrows its exception. If the delay wins, the post keeps running and its
        /// later result is ignored.
        /// </summary>
        private async Task<HubResponse> TimeoutAfter(string url, object data = null)
        {
            using (
                CancellationTokenSource timeoutCancellationTokenSource
                    = new CancellationTokenSource())
            {
                Task<object> task = _jdHttpClient.JDPost(url, data);
                if (await Task.WhenAny(task, Task.Delay(TIMEOUT_MS, timeoutCancellationTokenSource.Token)) == task)
                {
                    timeoutCancellationTokenSource.Cancel();
                    // The post's result must be a string; any other type makes this cast throw
                    // InvalidCastException.
                    string response = (string)await task;
                    return DeserializeResponse(response);
                }
                else
                {
                    // The timeout is told apart from a server error only by this message, since
                    // both set Error to true.
                    return new HubResponse()
                    {
                        Error = true,
                        Message = "Error - Connection Timeout"
                    };
                }
            }
        }

        private HubResponse DeserializeResponse(string response)
        {
            return _serializationUtilities.Deserialize<HubResponse>(response, false);
        }
    }
}
