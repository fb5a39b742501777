/*
 * Android mail sending, which builds a Xamarin.Essentials EmailMessage from the base class's
 * recipient lists and attachment paths and hands it to the platform compose screen. Both
 * synchronous overrides run the same async method and wait for its result, so they behave the
 * same. The result is an int flag: 1 when the compose call finishes without an exception, 0 after
 * an error has been logged and shown to the user.
 */
using Fennotra.Hybrid.WebHandlers;
using Fennotra.Native.BusinessLayer.Interfaces;
using Fennotra.Native.BusinessLayer.Services;
using Fennotra.Native.Common.Interfaces;
using Fennotra.Native.Common.Services;
using Fennotra.NativeApp.BusinessLayer.Interfaces;
using Fennotra.NativeApp.Droid.Common.Interfaces;
using System.Net.Mail;
using Xamarin.Essentials;
using Android.Content;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using File = Java.IO.File;
using System;
using Fennotra.NativeApp.Common.Interfaces;
using System.Linq;
using FileProvider = Android.Support.V4.Content.FileProvider;
using Java.Lang;
using System.Threading.Tasks;

namespace Fennotra.NativeApp.Droid.BusinessLayer.Services
{
    public class MailAPIDroid : MailApi, IMailApiEx
    {
        private IDialogService _dialogService;
        private IHostingServiceDroid _hostingService;
        private ILoggerUtility _loggerUtility;
        public MailAPIDroid(IDialogService dialogService, IHostingServiceDroid hostingService, ILoggerUtility loggerUtility)
        {
            _dialogService = dialogService;
            _hostingService = hostingService;
            _loggerUtility = loggerUtility;
        }
        //send direct mails     
        public override int SendMailDirect(string strSubject, string strBody)
        {
            return AsyncHelper.RunSync(() => { return SendMailDirectAsync(strSubject, strBody); });
        }

        /// <summary>
        /// Returns 1 or 0 rather than throwing, so callers only need to test the result.
        /// </summary>
        public async Task<int> SendMailDirectAsync(string strSubject, string strBody)
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = strSubject,
                    Body = strBody,
                    To = base.Recipients,
                    Cc = base.Recipients_cc,
                    Bcc = base.Recipients_bcc,
                    Attachments = Attachments.Select(f => new EmailAttachment(f, _hostingService.GetMimeType(_hostingService.GetFileExtension(f)))).ToList()
                };

                await Email.ComposeAsync(message);
                // 1 only means the compose call finished; nothing here shows whether the user
                // actually sent the mail.
                return 1;
            }
            catch (FeatureNotSupportedException ex)
            {
                // Both catch paths log, show the exception text in a message box, then fall
                // through to return 0.
                _loggerUtility.Error(ex);
                await _dialogService.ShowMessageBox(ex.Message);
                // Email is not supported on this device
            }
            catch (System.Exception ex)
            {
                _loggerUtility.Error(ex);
                await _dialogService.ShowMessageBox(ex.Message);
                // Some other exception occurred
            }
            return 0;
        }

        //Send the mail through user interface
        public override int SendMailPopup(string strSubject, string strBody)
        {
            // Runs the same async path as SendMailDirect.
            return AsyncHelper.RunSync(() => { return SendMailDirectAsync(strSubject, strBody); });
        }



    }
}
