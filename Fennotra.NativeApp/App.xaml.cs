/*
 * Picks the app's first page from an optional launch command and hands that page the services it
 * needs. The parameterized constructor stores the services and the command in static properties
 * before OnStart runs. OnStart then reads that shared state. With no command it shows MainPage.
 * Otherwise it deserializes the command's compressed JSON payload and shows the checkout,
 * send-mail or export page. Because the state is static, it outlives any one App instance in the
 * process.
 */
using System;

using Xamarin.Forms;
using Fennotra.Native.Common.Interfaces;
using Fennotra.Native.BusinessLayer.Models;
using Fennotra.Native.BusinessLayer.Interfaces;
using Fennotra.Native.BusinessLayer.Models.Enums;
using Fennotra.NativeApp.BusinessLayer.Interfaces;
using Fennotra.NativeApp.Common.Interfaces;
using Fennotra.NativeApp.FennotraDocument;
using Command = Fennotra.Native.BusinessLayer.Models.Command;

namespace Fennotra.NativeApp
{
	public partial class App : Application
	{
        /// <summary>
        /// Static, so every App instance in the process sees the services the parameterized
        /// constructor set last.
        /// </summary>
        private static IJDHttpClient _jdHttpClient { get; set; }
        private static IDocumentService _documentService { get; set; }
        private static IHostingServiceEx _hostingService { get; set; }
        private static ICompressionUtility _compressionUtility { get; set; }
        private static ISerializationUtilities _serializationUtilities { get; set; }
        private static ILoggerUtility _loggerUtility { get; set; }
        private static IFileOperationUtility _fileOperationUtility { get; set; }
        private static IDialogService _dialogService { get; set; }
        private static IMailApiEx _mailApi { get; set; }
        private static IFilePicker _filePicker { get; set; }

        /// <summary>
        /// Null means a normal launch. When set, its Action and Data decide which page OnStart
        /// builds.
        /// </summary>
        private static Command _command { get; set; }

		/// <summary>
		/// constructor called only from Fennotra .net core console
		/// </summary>
		/// <param name="jdHttpClient"></param>
		/// <param name="documentService"></param>
		/// <param name="hostingService"></param>
		/// <param name="compressionUtility"></param>
		/// <param name="serializationUtilities"></param>
		/// <param name="loggerUtility"></param>
		/// <param name="fileOperationUtility"></param>
		/// <param name="command"></param>
		/// <param name="mailApi"></param>
		/// <param name="dialogService"></param>
		/// <param name="filePicker"></param>
		public App (
            IJDHttpClient jdHttpClient,
            IDocumentService documentService,
            IHostingServiceEx hostingService,
            ICompressionUtility compressionUtility,
            ISerializationUtilities serializationUtilities,
            ILoggerUtility loggerUtility,
            IFileOperationUtility fileOperationUtility,
            Command command,
            IDialogService dialogService,
            IMailApiEx mailApi,
		    IFilePicker filePicker
        )
		{
            // The services must be stored before InitializeComponent and OnStart, since the pages
            // built in OnStart are given these static values.
            _jdHttpClient = jdHttpClient;
            _documentService = documentService;
            _hostingService = hostingService;
            _compressionUtility = compressionUtility;
            _serializationUtilities = serializationUtilities;
            _loggerUtility = loggerUtility;
            _fileOperationUtility = fileOperationUtility;
            _command = command;
            _dialogService = dialogService;
            _mailApi = mailApi;
		    _filePicker = filePicker;

            InitializeComponent();
		}
        /// <summary>
        /// Constructor to call from Android/iOS app
        /// </summary>
        public App()
		{
			// Sets none of the statics, so _command keeps whatever the process already holds. If
			// nothing set it, it is null and OnStart shows MainPage.
			InitializeComponent();
		}

		protected override void OnStart()
		{
		    base.OnStart();
		    // The null check has to come first; the branches below read Action and Data without
		    // checking them.
		    if (_command == null) // if the app is launched normally by launcher
		    {
		        MainPage = new MainPage();
		        return;
		    }
		    if (_command.Action == CommandAction.ViewDocument) //if the app is launched by "view document" command from .net core app
		    {
                //get command data
		        var dataStr = _command.Data["DataJsonStr"];
		        // The payload sits under the key "DataJsonStr" and is decompressed before it is
		        // deserialized, because useDecompression is true.
		        CheckoutDocInfo checkoutDocInfo = _serializationUtilities.Deserialize<CheckoutDocInfo>(dataStr, useDecompression: true);
                //open a new page to view document
                MainPage = new CheckoutPage(_documentService, _hostingService, checkoutDocInfo, _fileOperationUtility, _loggerUtility, _dialogService);
                return;
            }
            else if (_command.Action == CommandAction.SendMail)//if the app is launched by "send mail" command from .net core app
            {
                //get command data
                var dataStr = _command.Data["DataJsonStr"];
                // Same key and decompression as the view branch, but the payload is read as
                // SendMailInfo. This page also gets the compression utility and the mail API.
                SendMailInfo sendMailInfo = _serializationUtilities.Deserialize<SendMailInfo>(dataStr, useDecompression: true);
                MainPage = new SendMailPage(_documentService, _hostingService, sendMailInfo, _fileOperationUtility, _loggerUtility, _dialogService, _compressionUtility, _mailApi);
                return;
            }
            else if (_command.Action == CommandAction.Export)
		    {
		        // Unlike the other commands, export takes a plain "fileName" entry rather than
		        // serialized JSON, and its page is wrapped in a NavigationPage. Any action not
		        // matched here leaves MainPage as it was.
		        MainPage = new NavigationPage(new ExportDocumentPage(_documentService, _hostingService, _fileOperationUtility, _loggerUtility, _dialogService, _compressionUtility,_filePicker, new ExportFilesInfo {RemoteZippedFileName = _command.Data["fileName"]}));
		    }
		}

		/// <summary>
		/// Sleep and resume do no work, so the page chosen at start stays as it is.
		/// </summary>
		protected override void OnSleep()
		{
		}

		protected override void OnResume()
		{
		}
	}
}
