/*
 * Starts the server in process on a loopback port the OS picks, then fills its data folder with
 * two users, one account, per-user document keys, two document bodies and a zip archive. The
 * parameterless constructor also puts the bound URL into two environment variables, so code in the
 * test process that reads them reaches this instance. Documents() builds the app's document
 * service pointed at the same URL. Dispose stops the app.
 */
using System.IO.Compression;
using Fennotra.Hybrid.WebHandlers;
using Fennotra.Native.Common.Services;
using Fennotra.Native.Services;
using Fennotra.NativeApp.BusinessLayer.Services;
using Microsoft.AspNetCore.Builder;

namespace Fennotra.Tests;

/// <summary>
/// The server stand-in on a free loopback port, serving a data folder made here: users anna (7)
/// and ben (8) of account ACME, documents 42 and 43 with a key for each user, and docs.zip.
/// </summary>
public sealed class ServerFixture : IDisposable
{
    /// <summary>
    /// DataFolder is created during field initialization, before any constructor body runs, so the
    /// folder already exists when it is handed to DmsServer.Create.
    /// </summary>
    public readonly string Url, DataFolder = Directory.CreateTempSubdirectory("dms").FullName;
    public readonly StringWriter Log = new();
    readonly WebApplication _app;

    public ServerFixture() : this("20")
    {
        // This runs after this("20") has finished, so Url already holds the bound address; the
        // trailing slash is appended here.
        Environment.SetEnvironmentVariable("FENNOTRA_WEB_SERVER_URL", Url + "/");
        Environment.SetEnvironmentVariable("FENNOTRA_SERVER_URL", Url + "/");
    }

    /// <summary>
    /// Tests in this assembly can use this overload to set a session length other than the default
    /// "20".
    /// </summary>
    internal ServerFixture(string sessionMinutes)
    {
        // Port 0 lets the OS choose a free port. Server output goes to Log, which the tests search
        // for entries such as "key: Open".
        _app = DmsServer.Create(["--urls", "http://127.0.0.1:0", "--data", DataFolder, "--session-minutes", sessionMinutes], Log);
        _app.StartAsync().GetAwaiter().GetResult();
        // The real address is only known once StartAsync has bound the port, so Url is read here
        // rather than built from the arguments.
        Url = _app.Urls.First();
        // File.WriteAllText does not create folders, so both subfolders must exist before the
        // Write calls below.
        Directory.CreateDirectory(Path.Combine(DataFolder, "documents"));
        Directory.CreateDirectory(Path.Combine(DataFolder, "zips", "docs"));
        Write("users.json", """[{"username":"anna","password":"secret","accountcode":"ACME","id":7},{"username":"ben","password":"pw","accountcode":"ACME","id":8}]""");
        // The double-dollar raw string keeps the JSON braces literal while {{Url}} is
        // interpolated, so the account points back at this server.
        Write("accounts.json", $$"""[{"AccountCode":"ACME","IsValid":true,"JD":1,"eMobileURL":"{{Url}}"}]""");
        // Document 42 has a key for each user, while 43 has a key only for user 8.
        Write("keys.json", """{"anna-42":{"DocumentId":42,"UserId":7},"ben-42":{"DocumentId":42,"UserId":8},"ben-43":{"DocumentId":43,"UserId":8}}""");
        Write("documents/42", "the report");
        Write("documents/43", "the plan");
        Write("zips/docs/a.txt", "first");
        Write("zips/docs/b.txt", "second");
        // The archive is built from the zips/docs folder, so a.txt and b.txt sit at its root.
        ZipFile.CreateFromDirectory(Path.Combine(DataFolder, "zips", "docs"), Path.Combine(DataFolder, "zips", "docs.zip"));
    }

    /// <summary>The app's document service, as MainActivity builds it, talking to this server.</summary>
    public DocumentServiceEx Documents() =>
        new(new JDHttpClient(new HttpClientWrapper(new HttpClient()), new SerializationUtilities(), Url + "/"), new HostingService(), new LoggerUtility(), new FileOperationUtility());

    void Write(string name, string text) => File.WriteAllText(Path.Combine(DataFolder, name), text);

    public void Dispose() => _app.StopAsync().GetAwaiter().GetResult();
}
