using System.Net;
using System.Text;
using Fennotra.Hybrid.WebHandlers;
using Fennotra.Native.BusinessLayer.Models;
using Fennotra.Native.BusinessLayer.Models.Enums;
using Fennotra.Native.BusinessLayer.Services;
using Fennotra.Native.Common.Services;
using Fennotra.Native.Services;
using Xunit;

namespace Fennotra.Tests;

[Collection("server")]
public class LibraryTests(ServerFixture server)
{
    readonly SerializationUtilities _serialization = new();

    JDHttpClient Client(string baseUrl) => new(new HttpClientWrapper(new HttpClient()), _serialization, baseUrl);

    [Fact]
    public async Task SignInGivesSessionAndUserId()
    {
        var user = await new AuthenticationService(_serialization).AuthenticateAsync(new User { Username = "anna", Password = "secret", AccountCode = "ACME", RootUrl = server.Url });

        Assert.True(user.IsAuthenticated);
        Assert.False(string.IsNullOrEmpty(user.SessionId));
        Assert.Equal(7, user.Id);
        Assert.Contains("\"username\":\"anna\"", server.Log.ToString());
        Assert.DoesNotContain("secret", server.Log.ToString());
    }

    [Fact]
    public async Task SignInErrors()
    {
        var wrongPassword = await new AuthenticationService(_serialization).AuthenticateAsync(new User { Username = "anna", Password = "wrong", AccountCode = "ACME", RootUrl = server.Url });
        Assert.False(wrongPassword.IsAuthenticated);
        Assert.Contains("Invalid user name or password", wrongPassword.Message);

        using var expiringServer = new ServerFixture("0");
        var deadSession = await new AuthenticationService(_serialization).AuthenticateAsync(new User { Username = "anna", Password = "secret", AccountCode = "ACME", RootUrl = expiringServer.Url });
        Assert.True(deadSession.IsAuthenticated);
        Assert.Equal(0, deadSession.Id);
    }

    [Fact]
    public async Task AccountLookup()
    {
        var authentication = new AuthenticationService(_serialization);

        var known = await authentication.RetrieveRootUrlAsync("ACME");
        Assert.True(known.IsValid);
        Assert.Equal(server.Url, known.eMobileURL);

        var unknown = await authentication.RetrieveRootUrlAsync("NOPE");
        Assert.False(unknown.IsValid);
        Assert.Contains("Unknown account code", unknown.Message);
    }

    [Fact]
    public async Task HubReportsAreAnswered()
    {
        var hub = new HubService(Client(server.Url + "/"), _serialization);

        var print = await hub.UpdatePrintDocumentsStatus(new PrintDocumentsStatus { DocsIds = [42], Status = "Printed" });
        var export = await hub.UpdateExportDocumentsStatus(new ExportDocumentStatus { DocNames = ["docs.zip"], Status = "Exported" });
        var folder = await hub.SendSelectedDirectory("/sdcard/Export");

        Assert.False(print.Error || export.Error || folder.Error);
        Assert.Contains("SendSelectedDirectory recorded", folder.Message);
        Assert.Contains("\"/sdcard/Export\"", server.Log.ToString());
    }

    [Fact]
    public async Task RequestsSyncAndAsync()
    {
        var client = Client(server.Url + "/");

        HttpResponseMessage get = null;
        // If the synchronous Get waited on a continuation posted back to this context, the
        // continuation would never run and the thread would hang. The 10 s Join turns such a hang
        // into a failed assertion instead of a stuck test run.
        var uiThread = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(new BlockedUiContext());
            get = client.Get("DMS/Document/File/42");
        }) { IsBackground = true };
        uiThread.Start();
        Assert.True(uiThread.Join(10_000), "a synchronous Get on a UI thread deadlocked");
        Assert.Equal("the report", client.GetResponse(get));
        var post = await client.PostAsync("DMS/Document/Checkout", new StringContent("""{"DocumentId":5,"UserId":7}""", Encoding.UTF8, "application/json"));
        Assert.Equal("true", await post.Content.ReadAsStringAsync());

        // Port 1 on loopback is expected to refuse the connection. The client should answer with a
        // BadRequest response rather than throw.
        Assert.Equal(HttpStatusCode.BadRequest, (await Client("http://127.0.0.1:1/").GetAsync("anything")).StatusCode);
    }

    [Fact]
    public async Task CheckoutIsRefusedWhileAnotherUserHoldsTheLock()
    {
        var documents = server.Documents();

        Assert.True(await documents.CheckoutDocument(new CheckoutDocRequest { DocumentId = 42, UserId = 7 }));
        Assert.False(await documents.CheckoutDocument(new CheckoutDocRequest { DocumentId = 42, UserId = 8 }));
        await documents.SetCheckoutActionStatus(new CheckoutActionStatusRequest { Action = CheckOutActionEnum.Unlock, ActionStatusKey = "anna-42" });
        Assert.True(await documents.CheckoutDocument(new CheckoutDocRequest { DocumentId = 42, UserId = 8 }));
        await documents.SetCheckoutActionStatus(new CheckoutActionStatusRequest { Action = CheckOutActionEnum.Unlock, ActionStatusKey = "ben-42" });
    }

    [Fact]
    public async Task MissingZipGoesToOnError()
    {
        string error = null;
        var succeeded = false;

        // The fourth callback is the error handler. A missing zip makes the server answer 404, so
        // only the error handler should run, with a message naming that status.
        await server.Documents().GetCompressedDocument("missing.zip", _ => { }, _ => { }, _ => { succeeded = true; return Task.CompletedTask; }, message => { error = message; return Task.CompletedTask; });

        Assert.False(succeeded);
        Assert.Contains("404", error);
    }
}

/// <summary>A UI thread blocked in a synchronous call: what is posted to it never runs meanwhile.</summary>
class BlockedUiContext : SynchronizationContext
{
    /// <summary>
    /// Posts are dropped, so an await that resumes here never continues. Send is not overridden and
    /// still runs its callback at once on the caller.
    /// </summary>
    public override void Post(SendOrPostCallback callback, object state) { }
}

/// <summary>
/// All classes marked [Collection("server")] share one ServerFixture, and xUnit does not run them
/// in parallel with one another.
/// </summary>
[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture>;
