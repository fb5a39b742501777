/*
 * Sends a document by mail, with a progress bar, when the page appears. OnAppearing checks
 * read/write permission and then starts SendMail. SendMail asks the document service for the
 * compressed attachment and passes it four callbacks: total length, progress, finished temp file
 * and error. The finished-file callback builds the attachment folder, queues files and recipients
 * on the mail API, sends, and closes the app. The error callback also closes the app.
 */
using Fennotra.Native.BusinessLayer.Interfaces;
using Fennotra.Native.BusinessLayer.Models;
using Fennotra.Native.Common.Interfaces;
using Fennotra.NativeApp.BusinessLayer.Interfaces;
using Fennotra.NativeApp.Common.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fennotra.NativeApp.FennotraDocument
{
    public partial class SendMailPage : ContentPage
    {
        /// <summary>
        /// Set by the total-length callback and used to scale each progress report into the 0–1
        /// range of the bar.
        /// </summary>
        float _totalProgress;
        IDocumentService _documentService;
        IHostingServiceEx _hostingService;
        SendMailInfo _sendMailInfo;
        IFileOperationUtility _fileOperationUtility;
        ILoggerUtility _loggerUtility;
        IDialogService _dialogService;
        ICompressionUtility _compressionUtility;
        IMailApiEx _mailApi;
        public SendMailPage()
        {

        }
        /// <summary>
        /// Only this constructor sets the collaborators that OnAppearing and SendMail use.
        /// </summary>
        public SendMailPage(
            IDocumentService documentService,
            IHostingServiceEx hostingService,
            SendMailInfo sendMailInfo,
            IFileOperationUtility fileOperationUtility,
            ILoggerUtility loggerUtility,
            IDialogService dialogService,
            ICompressionUtility compressionUtility,
            IMailApiEx mailApi
            )
        {
            _documentService = documentService;
            _hostingService = hostingService;
            _sendMailInfo = sendMailInfo;
            _fileOperationUtility = fileOperationUtility;
            _loggerUtility = loggerUtility;
            _dialogService = dialogService;
            _compressionUtility = compressionUtility;
            _mailApi = mailApi;

            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Permission is checked before any cache directory work starts.
            var isGranted = await _hostingService.CheckReadWritePermission();
            if (!isGranted)
            {
                _hostingService.CloseApplication();
            }
            await SendMail();
        }
        async Task SendMail()
        {
           await _documentService.GetCompressedDocument(_sendMailInfo.Attachment,
                (long totalLength) =>
                {
                    // The total is padded by a quarter. For a length of 1000 it becomes 1000 + 250
                    // = 1250, so full download progress shows 0.8 until the finished-file step
                    // sets 1.
                    _totalProgress = ((int)totalLength) + ((int)(totalLength * 25 / 100));
                }, (long progress) =>
                {
                    progressBar.Progress = progress / _totalProgress;
                }, async tempFile =>
                {
                    var fileNameWithoutExtension = _hostingService.GetFileNameWithoutExtension(tempFile);
                    var cacheDir = _hostingService.GetCacheDirectory();
                    // A cache dir of /cache and a file named doc123.tmp would give /cache/doc123.
                    var newFolder = string.Format("{0}/{1}", cacheDir, fileNameWithoutExtension);
                    if (!_hostingService.DirectoryExists(newFolder))
                        _hostingService.CreateDirectory(newFolder);
                    // When Compressed is set, the archive is sent whole as attachments.zip.
                    // Otherwise it is extracted so each file goes as its own attachment.
                    if (_sendMailInfo.Compressed)
                    {
                        _hostingService.MoveFile(tempFile, newFolder + "/attachments.zip");
                    }
                    else
                    {
                        await _compressionUtility.ExtractArchive(newFolder, tempFile);
                        _hostingService.DeleteFile(tempFile);
                    }
                    // Every entry listed in the folder becomes an attachment.
                    var files = _hostingService.ReadDirectory(newFolder);
                    foreach (var file in files)
                    {
                        _mailApi.AddAttachment(file);
                    }
                    foreach (string email in _sendMailInfo.EmailRecipients)
                    {
                        _mailApi.AddRecipientTo(email);
                    }
                    // Fills the quarter of the bar kept back by the padded total, then waits one
                    // second before sending.
                    progressBar.Progress = 1;
                    await _hostingService.PutTaskDelay(1000);
                    await _mailApi.SendMailDirectAsync(_sendMailInfo.EmailSubject, _sendMailInfo.EmailBody);
                    _hostingService.CloseApplication();
                }, async error =>
                {
                    // Logs the error and shows it to the user before the app closes.
                    _loggerUtility.Log(error);
                    await _dialogService.ShowMessageBox(error);
                    _hostingService.CloseApplication();
                });
        }
    }
}
