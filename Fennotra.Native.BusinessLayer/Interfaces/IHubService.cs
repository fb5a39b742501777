/*
 * Declares three hub calls that each send data and return a HubResponse: print status by document
 * id, export status by document name, and a chosen directory path.
 */
using Fennotra.Native.BusinessLayer.Models;
using System.Threading.Tasks;

namespace Fennotra.Native.BusinessLayer.Interfaces
{
    public interface IHubService
    {
        Task<HubResponse> UpdatePrintDocumentsStatus(PrintDocumentsStatus printDocumentsStatus);

        Task<HubResponse> UpdateExportDocumentsStatus(ExportDocumentStatus exportDocumentsStatus);

        Task<HubResponse> SendSelectedDirectory(string filepath);
    }
}
