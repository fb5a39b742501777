using Fennotra.Native.BusinessLayer.Services;
using Fennotra.Native.Common.Interfaces;
using Fennotra.NativeApp.BusinessLayer.Interfaces;

namespace Fennotra.NativeApp.BusinessLayer.Services
{
    /// <summary>
    /// Represents Document Service
    /// </summary>
    /// <seealso cref="DocumentService" />
    /// <seealso cref="IDocumentServiceEx" />
    public class DocumentServiceEx : DocumentService, IDocumentServiceEx
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentServiceEx"/> class.
        /// </summary>
        /// <param name="jdHttpClient">The jd HTTP client.</param>
        /// <param name="hostingService">The hosting service.</param>
        /// <param name="loggerUtility">The logger utility.</param>
        /// <param name="fileOperationUtility">The file operation utility.</param>
        public DocumentServiceEx(IJDHttpClient jdHttpClient, IHostingService hostingService, ILoggerUtility loggerUtility, IFileOperationUtility fileOperationUtility) : base(jdHttpClient, hostingService, loggerUtility, fileOperationUtility)
        {
        }

        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Returns the given path as is and never calls the base implementation, so any path
        /// building the base class would do is skipped. Callers must pass the full path; null or
        /// empty input comes back unchanged.
        /// </summary>
        protected override string GetFilePath(string filePath)
        {
            return filePath;
        }

        #endregion Protected Methods
    }
}
