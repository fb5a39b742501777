// Example: the library calls the app itself doesn't make. Looks an account code up on the web
// server (FENNOTRA_WEB_SERVER_URL), signs in at the server the lookup names, and sends a hub
// report to FENNOTRA_SERVER_URL.  Arguments: account code, user name, password.
using Fennotra.Hybrid.WebHandlers;
using Fennotra.Native.BusinessLayer.Models;
using Fennotra.Native.BusinessLayer.Services;
using Fennotra.Native.Common.Constants;
using Fennotra.Native.Common.Services;
using Fennotra.Native.Services;
using System;
using System.Net.Http;

var serializationUtilities = new SerializationUtilities();
var authenticationService = new AuthenticationService(serializationUtilities);

var account = await authenticationService.RetrieveRootUrlAsync(args[0]);
Console.WriteLine($"Account {args[0]}: valid {account.IsValid}, server {account.eMobileURL} {account.Message}");

var user = await authenticationService.AuthenticateAsync(new User { AccountCode = args[0], Username = args[1], Password = args[2], RootUrl = account.eMobileURL });
Console.WriteLine($"Sign-in: authenticated {user.IsAuthenticated}, user id {user.Id}, {user.Message}");

var hubService = new HubService(new JDHttpClient(new HttpClientWrapper(new HttpClient()), serializationUtilities, AppSettings.FennotraServerUrl), serializationUtilities);
var hubResponse = await hubService.UpdateExportDocumentsStatus(new ExportDocumentStatus { DocNames = new[] { "docs.zip" }, Status = "Exported" });
Console.WriteLine($"Hub: error {hubResponse.Error}, {hubResponse.Message}");
