/*
 * Checks out a document from the document service, downloads it into the local checkout folder,
 * opens it, and then closes the application. OnAppearing first checks read/write permission and
 * then runs CheckOut. CheckOut decides what to do with an existing local copy, asking the user and
 * moving the old file aside. CheckoutAndOpen locks the document on the service, streams it to disk
 * while updating the progress bar, and starts it. The shared _checkOutAction field decides the
 * exit path: OnLeave and CloseApplication send an Unlock status unless the checkout reached Open.
 */
using Fennotra.Native.BusinessLayer.Interfaces;
using Fennotra.Native.BusinessLayer.Models;
using Fennotra.Native.BusinessLayer.Models.Enums;
using Fennotra.Native.Common.Interfaces;
using Fennotra.Native.Common.Models;
using Fennotra.NativeApp.Common.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fennotra.NativeApp
{
    public partial class CheckoutPage : ContentPage
    {
        /// <summary>
        /// Byte length of the download, set before streaming so that OnProgress can turn bytes
        /// copied into a fraction between 0 and 1.
        /// </summary>
        private float _totalProgress ;
        private readonly IDocumentService _documentService;
        private readonly IHostingServiceEx _hostingService;
        private readonly CheckoutDocInfo _checkoutDocInfo;
        private readonly IFileOperationUtility _fileOperationUtility;
        private readonly ILoggerUtility _loggerUtility;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// None and Unlock both make OnLeave and CloseApplication release the service lock; only
        /// Open keeps it.
        /// </summary>
        private CheckOutActionEnum _checkOutAction = CheckOutActionEnum.None;

        public CheckoutPage(
            IDocumentService documentService,
            IHostingServiceEx hostingService,
            CheckoutDocInfo checkoutDocInfo,
            IFileOperationUtility fileOperationUtility,
            ILoggerUtility loggerUtility,
            IDialogService dialogService)
        {
            _documentService = documentService;
            _hostingService = hostingService;
            _checkoutDocInfo = checkoutDocInfo;
            _fileOperationUtility = fileOperationUtility;
            _loggerUtility = loggerUtility;
            _dialogService = dialogService;
            InitializeComponent();
            // Leaving the page by any route releases the lock unless the document was opened.
            Disappearing += OnLeave;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Without permission nothing is downloaded, and CloseApplication sends Unlock because
            // the action is still None.
            if (!await _hostingService.CheckReadWritePermission())
                CloseApplication();
            else
                await CheckOut();
        }

        private async Task CheckOut()
        {
            if (!_hostingService.DirectoryExists(_hostingService.GetJDCheckoutFolder()))
                _hostingService.CreateDirectory(_hostingService.GetJDCheckoutFolder());

            var filePath = _hostingService.PathCombine(_hostingService.GetJDCheckoutFolder(), _checkoutDocInfo.DocumentName);
            // The backup gets a fresh GUID name in the same folder, so moving the existing copy
            // there cannot collide with the document name.
            var backUpFilePath = _hostingService.PathCombine(_hostingService.GetJDCheckoutFolder(), _hostingService.GUID());
            // An existing local copy needs the user's consent before it is replaced; "Yes" runs
            // the replace handler and "No" keeps the old file.
            if (_hostingService.FileExists(filePath))
            {
                await ShowPrompt(Constants.CheckoutPromptMessage,
                    "Confirm",
                    async () =>
                    {
                        try
                        {
                            // The old copy is moved aside before the download so that CreateFile
                            // writes a new file. It is moved back if the checkout fails and
                            // deleted if it succeeds.
                            _hostingService.MoveFile(filePath, backUpFilePath);
                            var proceedCheckout = await CheckoutAndOpen(filePath);
                            if (!proceedCheckout)
                            {
                                _checkOutAction = CheckOutActionEnum.Unlock;
                                _hostingService.MoveFile(backUpFilePath, filePath);
                            }
                            else
                            {
                                _hostingService.DeleteFile(backUpFilePath);
                            }
                        }
                        catch (Exception ex)
                        {
                            _loggerUtility.Error(ex);
                            await _dialogService.ShowMessageBox(ex.Message);
                            CloseApplication();
                        }
                    },
                    "Yes",
                    async () =>
                    {
                        // Declining keeps the old copy and marks Unlock so that closing releases
                        // the lock that was never used.
                        _checkOutAction = CheckOutActionEnum.Unlock;
                        try
                        {
                            await _hostingService.PutTaskDelay(1000);
                        }
                        catch (Exception ex)
                        {
                            _loggerUtility.Error(ex);
                            await _dialogService.ShowMessageBox(ex.Message);
                            CloseApplication();
                        }
                    },
                    "No");
            }
            else
            {
                // No local copy exists here; on failure any partly written file is deleted so that
                // no incomplete document is left behind.
                var proceedCheckout = await CheckoutAndOpen(filePath);
                if (!proceedCheckout)
                {
                    _checkOutAction = CheckOutActionEnum.Unlock;
                    if (_hostingService.FileExists(filePath))
                    {
                        try
                        {
                            _hostingService.DeleteFile(filePath);
                        }
                        catch (Exception ex)
                        {
                            _loggerUtility.Error(ex);
                            await _dialogService.ShowMessageBox(ex.Message);
                        }
                    }
                }
            }
            // ShowPrompt awaits the chosen handler, so this runs only after either branch has
            // finished.
            CloseApplication();
        }

        private async Task<bool> CheckoutAndOpen(string filePath)
        {
            try
            {
                var result = await _documentService.CheckoutDocument(new CheckoutDocRequest
                {
                    DocumentId = _checkoutDocInfo.DocumentId,
                    UserId = _checkoutDocInfo.UserId,
                });

                // A false result means the service refused the checkout; the caller then treats it
                // like any other failure.
                if (!result)
                {
                    _loggerUtility.Log("User cannot checkout requested file.");
                    _checkOutAction = CheckOutActionEnum.Unlock;
                    return false;
                }

                // Now we are not releasing the lock.
                _checkOutAction = CheckOutActionEnum.Open;
                // If the download later throws, the catch returns false and the caller sets Unlock
                // again, so the lock is still released on close.
                await _documentService.SetCheckoutActionStatus(new CheckoutActionStatusRequest { Action = CheckOutActionEnum.Open, ActionStatusKey = _checkoutDocInfo.ActionStatusKey });

                var documentFile = await _documentService.GetDocumentFileStream(_checkoutDocInfo.DocumentId);
                _totalProgress = documentFile.ContentLength;
                var fileStreamResult = _hostingService.CreateFile(filePath);
                var rdTask = _fileOperationUtility.ReadWriteStreamAsync(
                    documentFile.Data,
                    fileStreamResult,
                    OnProgress());

                // The task is awaited only if it has not already finished synchronously.
                if (!rdTask.IsCompleted)
                {
                    await rdTask;
                }

                // The UI is updated on the main thread because this method may continue on another
                // thread after the await.
                Device.BeginInvokeOnMainThread(() =>
                {
                    progressBar.Progress = 1;
                    checkOutStatus.Text = "Document checkout successfully.";
                });

                // The file is opened only after the whole stream has been written.
                _hostingService.StartProcess(filePath);
                return true;
            }
            catch (Exception ex)
            {
                _loggerUtility.Error(ex);
                await _dialogService.ShowMessageBox(ex.Message);
            }
            // Exceptions are logged and shown, then reported as false so that CheckOut restores
            // the backup or deletes the partial file.
            return false;
        }

        private Action<long> OnProgress()
        {
            // For example, a ContentLength of 2000 with 500 bytes copied sets the bar to 0.25; the
            // cast to double avoids integer division.
            return (progress => { Device.BeginInvokeOnMainThread(() => { progressBar.Progress = (progress / (double)_totalProgress); }); });
        }

        public async Task<int> ShowPrompt(string text,
            string caption,
            Func<Task> onAccept,
            string acceptString,
            Func<Task> onReject,
            string rejectString)
        {
            // DisplayAlert returns true for the accept button; the method returns 1 for accept or
            // 2 for reject, after awaiting the matching handler.
            var alertresult = await Application.Current.MainPage.DisplayAlert(caption, text, acceptString, rejectString);
            if (alertresult)
            {
                await onAccept();
                return 1;
            }
            await onReject();
            return 2;
        }

        public async void OnLeave(object sender, EventArgs e)
        {
            // Same rule as CloseApplication, but the state is left unchanged here.
            if (_checkOutAction != CheckOutActionEnum.Open)
            {
                await _documentService.SetCheckoutActionStatus(new CheckoutActionStatusRequest { Action = CheckOutActionEnum.Unlock, ActionStatusKey = _checkoutDocInfo.ActionStatusKey });
            }
        }

        public async void CloseApplication()
        {
            if (_checkOutAction != CheckOutActionEnum.Open)
            {
                await _documentService.SetCheckoutActionStatus(new CheckoutActionStatusRequest { Action = CheckOutActionEnum.Unlock, ActionStatusKey = _checkoutDocInfo.ActionStatusKey });
                // Marking Open after sending Unlock stops OnLeave, which fires as the page
                // disappears, from sending a second Unlock.
                _checkOutAction = CheckOutActionEnum.Open;
            }

            _hostingService.CloseApplication();
        }
    }
}
