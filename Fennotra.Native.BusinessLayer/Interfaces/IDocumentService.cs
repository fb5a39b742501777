using Fennotra.Native.BusinessLayer.Models;
using System;
using System.Threading.Tasks;

namespace Fennotra.Native.BusinessLayer.Interfaces
{
    /// <summary>
    /// Checkout and download of documents. GetCompressedDocument reports failures through onError
    /// rather than throwing.
    /// </summary>
    public interface IDocumentService
    {
        Task<bool> CheckoutDocument(CheckoutDocRequest checkoutDocRequest);

        Task SetCheckoutActionStatus(CheckoutActionStatusRequest checkoutActionStatusRequest);

        Task<DocumentFile> GetDocumentFileStream(long documentId);

        Task GetCompressedDocument(string fileName, Action<long> onTotalLength, Action<long> onProgress, Func<string, Task> onSuccess, Func<string, Task> onError);
    }
}
