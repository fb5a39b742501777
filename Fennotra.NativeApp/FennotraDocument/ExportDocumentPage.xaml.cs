/*
 * A Xamarin.Forms page that lets the user pick a writable folder, then downloads a compressed
 * document, extracts it into that folder and closes the app. On appearing it checks read/write
 * permission and closes the app if permission is missing. Picking a folder runs a probe write
 * before storing the path in the shared ExportFilesInfo. Export requires that path, hides the
 * folder controls and calls ExportDocument, whose callbacks size the progress bar, advance it,
 * extract and delete the temporary archive, or log and show an error; both the success and error
 * callbacks end by closing the application.
 */
using System;
using System.Threading.Tasks;
using Fennotra.Native.BusinessLayer.Interfaces;
using Fennotra.Native.BusinessLayer.Models;
using Fennotra.Native.Common.Interfaces;
using Fennotra.NativeApp.Common;
using Fennotra.NativeApp.Common.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Fennotra.NativeApp.FennotraDocument
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExportDocumentPage : ContentPage
    {
        /// <summary>
        /// Denominator for the progress ratio, set by the total-length callback; it holds the
        /// download length plus a quarter more, reserved for extraction.
        /// </summary>
        float _totalProgress;

        IDocumentService _documentService;
        IHostingServiceEx _hostingService;
        IFileOperationUtility _fileOperationUtility;
        ILoggerUtility _loggerUtility;
        IDialogService _dialogService;
        ICompressionUtility _compressionUtility;
        IFilePicker _filePicker;
        ExportFilesInfo _exportFilesInfo;

        public ExportDocumentPage(IDocumentService documentService,
                                  IHostingServiceEx hostingService,
                                  IFileOperationUtility fileOperationUtility,
                                  ILoggerUtility loggerUtility,
                                  IDialogService dialogService,
                                  ICompressionUtility compressionUtility,
                                  IFilePicker filePicker,
                                  ExportFilesInfo exportFilesInfo)
        {
            this._documentService = documentService;
            this._hostingService = hostingService;
            this._fileOperationUtility = fileOperationUtility;
            this._loggerUtility = loggerUtility;
            this._dialogService = dialogService;
            this._compressionUtility = compressionUtility;
            this._filePicker = filePicker;
            this._exportFilesInfo = exportFilesInfo;

            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Read-only so the path can only come from the folder picker.
            folderPath.IsReadOnly = true;
            exportStatus.IsVisible = false;
            progressBar.IsVisible = false;

            if (!await _hostingService.CheckReadWritePermission())
                _hostingService.CloseApplication();
        }
        async void OnButtonClicked(object sender, EventArgs args)
        {
            var folder = await _filePicker.PickFolder();
            // A cancelled pick (null folder) or an empty path is ignored, leaving any earlier
            // selection in place.
            if (!String.IsNullOrEmpty(folder?.Path))
            {
                if (HaveWriteAccess(folder.Path))
                {
                    folderPath.Text = folder.Path;
                    _exportFilesInfo.SelectedDirectoryPath = folder.Path;
                }
                else
                {
                    await _dialogService.ShowMessageBox("Don't have write access to specified folder");
                }
            }
        }
        async void OnExportClicked(object sender, EventArgs args)
        {
            if (String.IsNullOrEmpty(_exportFilesInfo.SelectedDirectoryPath))
            {
                await _dialogService.ShowMessageBox("Please select a specific directory to export document.");
                return;
            }

            // Clearing the toolbar and hiding the picker controls stops the folder from being
            // changed while the export runs.
            ToolbarItems.Clear();
            selectFolderBtn.IsVisible = false;
            folderPath.IsVisible = false;
            exportStatus.IsVisible = true;
            progressBar.IsVisible = true;
            await ExportDocument();
        }

        async Task ExportDocument()
        {
            await _documentService.GetCompressedDocument(_exportFilesInfo.RemoteZippedFileName,
               (totalLength) =>
               {
                   // Example: totalLength 1000 gives 1000 + 250 = 1250. A fully downloaded archive
                   // then shows 0.8, and the rest is filled only when progress is set to 1 after
                   // extraction.
                   _totalProgress = (int)totalLength+ (int)(totalLength * 25 / 100);
               },
             (progress) =>
             {
                 // The ratio is bytes received so far divided by the padded total from the length
                 // callback.
                 progressBar.Progress = progress / _totalProgress;
             },
            async (tempFile) =>
            {
                // The trailing slash is appended before the directory is checked, created and used
                // as the extraction target.
                var exportDirectoryPath = _exportFilesInfo.SelectedDirectoryPath + "/";

                if (!_hostingService.DirectoryExists(exportDirectoryPath))
                    _hostingService.CreateDirectory(exportDirectoryPath);

                // Extraction must finish before the temporary archive is deleted on the next line.
                await _compressionUtility.ExtractArchive(exportDirectoryPath, tempFile);
                _hostingService.DeleteFile(tempFile);

                Device.BeginInvokeOnMainThread(() =>
                {
                    progressBar.Progress = 1;
                    exportStatus.Text = "Document exported successfully.";
                });

                // The one-second pause lets the success message show before the app closes.
                await _hostingService.PutTaskDelay(1000);
                _hostingService.CloseApplication();
            },
            async (error) =>
            {
                // Errors are logged and shown, then the app closes; the page offers no retry.
                _loggerUtility.Log(error);
                await _dialogService.ShowMessageBox(error);
                _hostingService.CloseApplication();
            });
        }
        /// <summary>
        /// Builds the same ratio callback as ExportDocument's inline one, but posts each update to
        /// the main thread.
        /// </summary>
        Action<long> OnProgress()
        {
            return (progress) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    progressBar.Progress = progress / _totalProgress;
                });
            };
        }

        /// <summary>
        /// Probes write access by creating a file with a GUID name and then deleting it. Any
        /// exception from creating or deleting yields false.
        /// </summary>
        bool HaveWriteAccess(string path)
        {
            String directoryPath = path + "/";
            String randomFileName = _hostingService.GUID();
            try
            {
                // The returned handle is disposed immediately so the file is closed before it is
                // deleted.
                _hostingService.CreateFile(_hostingService.PathCombine(directoryPath, randomFileName)).Dispose();
                _hostingService.DeleteFile(_hostingService.PathCombine(directoryPath, randomFileName));
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
